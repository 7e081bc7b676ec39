/*
 * Entity for an employee's personal, contact and job details. Each employee must reference one
 * EmployeeType through the non-nullable EmpTypeId, and it is the parent of compliance documents
 * and user logins. Team membership, skills and health-and-safety records run through the
 * EmployeeTeam, EmployeeSkill and EmployeeHealthAndSafety link entities. The class has no [Table]
 * attribute, so its table name follows EF convention.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class Employee
    {
        /// <summary>
        /// Three collections start empty here. EmployeeTeam, EmployeeSkills and
        /// EmployeeHealthAndSafety stay null on a new employee until assigned or loaded, so code
        /// adding to them must create them first.
        /// </summary>
        public Employee()
        {
            EmployeeComplianceDoc = new HashSet<EmployeeComplianceDoc>();
            Team = new HashSet<Team>();
            UserLogin = new HashSet<UserLogin>();
        }

        [Key]
        [Column("Employee_ID")]
        public int EmployeeId { get; set; }
        [Column("EmpType_ID")]
        public int EmpTypeId { get; set; }
        [Required]
        [Column("Emp_Name")]
        [StringLength(50)]
        public string EmpName { get; set; }
        [Required]
        [Column("Emp_Surname")]
        [StringLength(50)]
        public string EmpSurname { get; set; }
        [Required]
        [Column("Emp_Initials")]
        [StringLength(10)]
        public string EmpInitials { get; set; }
        [Required]
        [Column("Emp_HomeAddress")]
        [StringLength(50)]
        public string EmpHomeAddress { get; set; }
        [Required]
        [Column("Emp_EmailAddress")]
        [StringLength(50)]
        public string EmpEmailAddress { get; set; }
        [Required]
        [Column("Emp_IDNumber")]
        [StringLength(13)]
        public string EmpIdnumber { get; set; }
        [Required]
        [Column("Emp_Status")]
        [StringLength(50)]
        public string EmpStatus { get; set; }
        [Required]
        [Column("Emp_Job")]
        [StringLength(255)]
        public string EmpJob { get; set; }
        /// <summary>
        /// The only optional string on the class.
        /// </summary>
        [StringLength(14)]
        public string PhoneNumber { get; set; }

        [ForeignKey("EmpTypeId")]
        [InverseProperty("Employee")]
        public virtual EmployeeType EmpType { get; set; }
        [InverseProperty("Employee")]
        public virtual ICollection<EmployeeComplianceDoc> EmployeeComplianceDoc { get; set; }
        /// <summary>
        /// Holds the teams whose SiteManagerEmployee is this employee, not the teams the employee
        /// belongs to; membership is held in EmployeeTeam.
        /// </summary>
        [InverseProperty("SiteManagerEmployee")]
        public virtual ICollection<Team> Team { get; set; }
        [InverseProperty("Employee")]
        public virtual ICollection<UserLogin> UserLogin { get; set; }
        public virtual ICollection<EmployeeTeam> EmployeeTeam { get; set; }
        public virtual ICollection<EmployeeSkill> EmployeeSkills { get; set; }
        public virtual ICollection<EmployeeHealthAndSafety> EmployeeHealthAndSafety { get; set; }
    }
}
