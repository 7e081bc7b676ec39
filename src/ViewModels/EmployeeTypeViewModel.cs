/*
 * Employee type lookup: an id and a description.
 */
#nullable disable

namespace WelteLin.ViewModels
{
    public  class EmployeeTypeViewModel
    {
        public int EmpTypeId { get; set; }
        public string EmpTypeDescription { get; set; }
    }
}
