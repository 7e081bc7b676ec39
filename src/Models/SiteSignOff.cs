/*
 * Entity for the Site_Sign_Off table: a named sign-off record with an upload time, optionally tied
 * to one project.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Site_Sign_Off")]
    public partial class SiteSignOff
    {
        [Key]
        [Column("Site_Sign_Off_ID")]
        public int SiteSignOffId { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        [Required]
        [StringLength(100)]
        public string Name { get; set; }
        [Column("Date_Uploaded", TypeName = "datetime")]
        public DateTime DateUploaded { get; set; }
        /// <summary>
        /// This maps the Site_Sign_Off column. C# forbids a member with the same name as its
        /// enclosing class, hence the 1 suffix.
        /// </summary>
        [Required]
        [Column("Site_Sign_Off")]
        public string SiteSignOff1 { get; set; }

        /// <summary>
        /// Paired with Project's SiteSignOff collection through InverseProperty.
        /// </summary>
        [ForeignKey("ProjectId")]
        [InverseProperty("SiteSignOff")]
        public virtual Project Project { get; set; }
    }
}
