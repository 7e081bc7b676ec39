/*
 * Link entity for the Employee_Health_and_Safety table joining an employee to a health and safety
 * record; it carries no other data.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Employee_Health_and_Safety")]
    public class EmployeeHealthAndSafety
    {
        /// <summary>
        /// No property carries [Key], and both foreign keys are nullable.
        /// </summary>
        [Column("Employee_ID")]
        public int? EmployeeId { get; set; }
        [Column("Health_and_Safety_ID")]
        public int? HealthAndSafetyId { get; set; }

        [ForeignKey("EmployeeId")]
        public virtual Employee Employee { get; set; }
        [ForeignKey("HealthAndSafetyId")]
        public virtual HealthAndSafety HealthAndSafety { get; set; }
    }
}
