/*
 * Link entity recording that a team was assigned to a project, with the date and time of the
 * assignment.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Team_Construction_Site")]
    public partial class TeamConstructionSite
    {
        /// <summary>
        /// Both foreign keys are nullable and back the Team and Project navigations below.
        /// </summary>
        [Column("Team_ID")]
        public int? TeamId { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        /// <summary>
        /// Stored as SQL datetime, so the time of assignment is kept along with the day.
        /// </summary>
        [Column("Date_Assigned", TypeName = "datetime")]
        public DateTime DateAssigned { get; set; }

        [ForeignKey("ProjectId")]
        public virtual Project Project { get; set; }
        [ForeignKey("TeamId")]
        public virtual Team Team { get; set; }
    }
}
