/*
 * Core employee fields: type id, names, initials, home and e-mail addresses, ID number, status,
 * job and phone. EmpTypeId is a non-nullable int, so an unset type reads as 0.
 */
#nullable disable

namespace WelteLin.ViewModels
{
    public partial class EmployeeViewModel
    {
        public int EmployeeId { get; set; }
        public int EmpTypeId { get; set; }
        public string EmpName { get; set; }
        public string EmpSurname { get; set; }
        public string EmpInitials { get; set; }
        public string EmpHomeAddress { get; set; }
        public string EmpEmailAddress { get; set; }
        public string EmpIdnumber { get; set; }
        public string EmpStatus { get; set; }
        public string EmpJob { get; set; }
        public string PhoneNumber { get; set; }
    }
}
