/*
 * Link entity for the Employee_Skill table joining an employee to a skill. Both foreign keys are
 * nullable, and no property carries [Key].
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Employee_Skill")]
    public class EmployeeSkill
    {
        [Column("Skill_ID")]
        public int? SkillId { get; set; }
        [Column("Employee_ID")]
        public int? EmployeeId { get; set; }

        [ForeignKey("EmployeeId")]
        public virtual Employee Employee { get; set; }
        [ForeignKey("SkillId")]
        public virtual Skill Skill { get; set; }
    }
}
