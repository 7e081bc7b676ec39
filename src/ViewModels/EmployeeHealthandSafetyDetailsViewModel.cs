/*
 * Employee health-and-safety link with both related objects and EmployeeHSName, a string beside
 * the two non-nullable ids.
 */
#nullable disable

namespace WelteLin.ViewModels
{
    public class EmployeeHealthandSafetyDetailsViewModel
    {

        public int HealthAndSafetyId { get; set; }
        public virtual HealthAndSafetyViewModel HealthAndSafety { get; set; }
        public int EmployeeId { get; set; }
        public virtual EmployeeViewModel Employee { get; set; }

        public string EmployeeHSName { get; set; }
    
    }
}
