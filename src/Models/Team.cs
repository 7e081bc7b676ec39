/*
 * Entity for a work team with a name, a status and a site manager who is an employee. Its member
 * links are held in EmployeeTeam rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public partial class Team
    {
        [Key]
        [Column("Team_ID")]
        public int TeamId { get; set; }
        [Required]
        [Column("Team_Name")]
        [StringLength(50)]
        public string TeamName { get; set; }
        /// <summary>
        /// Not nullable, so every team must reference an existing employee as its site manager.
        /// </summary>
        [Column("Site_Manager_Employee_ID")]
        public int SiteManagerEmployeeId { get; set; }
        /// <summary>
        /// Required, and limited to 10 characters of status text.
        /// </summary>
        [Required]
        [Column("Team_Status")]
        [StringLength(10)]
        public string TeamStatus { get; set; }

        /// <summary>
        /// Paired with Employee's Team collection via InverseProperty.
        /// </summary>
        [ForeignKey("SiteManagerEmployeeId")]
        [InverseProperty("Team")]
        public virtual Employee SiteManagerEmployee { get; set; }
        /// <summary>
        /// Left null until it is assigned or loaded, since no constructor sets it.
        /// </summary>
        public virtual ICollection<EmployeeTeam> EmployeeTeam { get; set; }
    }
}
