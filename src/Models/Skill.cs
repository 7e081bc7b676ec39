/*
 * Entity for a skill with a required description of up to 255 characters, linked to employees
 * through EmployeeSkill rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public partial class Skill
    {
        [Key]
        [Column("Skill_ID")]
        public int SkillId { get; set; }
        [Required]
        [Column("Skill_Description")]
        [StringLength(255)]
        public string SkillDescription { get; set; }

        /// <summary>
        /// This collection is not initialised here, so it stays null until it is set or loaded.
        /// </summary>
        public virtual ICollection<EmployeeSkill> EmployeeSkills { get; set; }
    }
}
