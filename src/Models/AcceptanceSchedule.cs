/*
 * Maps the Acceptance_Schedule table: a named, described schedule with a required text payload and
 * an upload time. It may link to one Project, whose AcceptanceSchedule collection is the other end
 * of that link.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Acceptance_Schedule")]
    public partial class AcceptanceSchedule
    {
        [Key]
        [Column("Acceptance_Schedule_ID")]
        public int AcceptanceScheduleId { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        [Required]
        [StringLength(100)]
        public string Name { get; set; }
        [Required]
        [Column("Acceptance_Schedule_Description")]
        [StringLength(255)]
        public string AcceptanceScheduleDescription { get; set; }
        [Required]
        [Column("Acceptance_Schedule")]
        public string AcceptanceSchedule1 { get; set; }
        /// <summary>
        /// The datetime column type keeps the time of day, not just the date.
        /// </summary>
        [Column("Date_Uploaded", TypeName = "datetime")]
        public DateTime DateUploaded { get; set; }

        [ForeignKey(nameof(ProjectId))]
        [InverseProperty(nameof(Project.AcceptanceSchedule))]
        public virtual Project Project { get; set; }
    }
}
