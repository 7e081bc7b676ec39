/*
 * Maps an uploaded radio frequency report, with its name and upload time, optionally tied to a
 * Project whose RadioFrequencyReport collection lists it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Radio_Frequency_Report")]
    public class RadioFrequencyReport
    {
        [Key]
        [Column("Radio_Frequency_Report_ID")]
        public int RadioFrequencyReportId { get; set; }
        /// <summary>
        /// Nullable, so a report can be saved with no project attached.
        /// </summary>
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        [Required]
        [StringLength(100)]
        public string Name { get; set; }
        [Column("Date_uploaded", TypeName = "datetime")]
        public DateTime DateUploaded { get; set; }
        /// <summary>
        /// The property carries a 1 suffix since a member cannot share the class name.
        /// </summary>
        [Required]
        [Column("Radio_frequency_report")]
        public string RadioFrequencyReport1 { get; set; }

        [ForeignKey("ProjectId")]
        [InverseProperty("RadioFrequencyReport")]
        public virtual Project Project { get; set; }

        public RadioFrequencyReport()
        {
        }
    }
}
