/*
 * Link entity for the Employee_Team table placing an employee in a team and recording when; both
 * foreign keys are nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Employee_Team")]
    public class EmployeeTeam
    {
        [Column("Employee_ID")]
        public int? EmployeeId { get; set; }
        [Column("Team_ID")]
        public int? TeamId { get; set; }
        /// <summary>
        /// Not nullable; if never set, it holds DateTime.MinValue.
        /// </summary>
        [Column("Date_assigned", TypeName = "datetime")]
        public DateTime DateAssigned { get; set; }

        [ForeignKey("EmployeeId")]
        public virtual Employee Employee { get; set; }
        [ForeignKey("TeamId")]
        public virtual Team Team { get; set; }
    }
}
