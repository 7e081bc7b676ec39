/*
 * Maps a named project status row; many Project entities can point at one status through their
 * ProjectStatus navigation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Project_Status")]
    public class ProjectStatus
    {
        public ProjectStatus()
        {
            // Starts with an empty set so projects can be added straight away without a null
            // check.
            this.Project = new HashSet<Project>();
        }

        [Key]
        [Column("Project_Status_ID")]
        public int ProjectStatusId { get; set; }

        [Required]
        [Column("Status_Name")]
        [StringLength(50)]
        public string StatusName { get; set; }

        [InverseProperty("ProjectStatus")]
        public virtual ICollection<Project> Project { get; set; }
    }
}
