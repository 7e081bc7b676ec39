/*
 * Employee record with the same fields as EmployeeViewModel plus EmployeeType, a text label beside
 * EmpTypeId. EmpTypeId is a non-nullable int, so it reads 0 when unset; EmpIdnumber and
 * PhoneNumber are strings.
 */
#nullable disable

namespace WelteLin.ViewModels
{
    public partial class EmployeeDetailsViewModel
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

        public string EmployeeType { get; set; }
    }
}
