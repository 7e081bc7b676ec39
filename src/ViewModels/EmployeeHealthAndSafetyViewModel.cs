/*
 * Links an employee to a health-and-safety record by non-nullable ids, with the related objects
 * nested.
 */
namespace WelteLin.ViewModels
{
    public class EmployeeHealthAndSafetyViewModel
    {
        public int HealthAndSafetyId { get; set; }
        public virtual HealthAndSafetyViewModel HealthAndSafety { get; set; }
        public int EmployeeId { get; set; }
        public virtual EmployeeViewModel Employee { get; set; }


    }
}
