/*
 * Entity for the Compliance_Document table: a named, described document stored as a required
 * string with its upload time, optionally belonging to a project.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Compliance_Document")]
    public class ComplianceDocument
    {
        [Key]
        [Column("Compliance_Document_ID")]
        public int ComplianceDocumentId { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        /// <summary>
        /// At most 100 characters, twice the limit used for the names of drawings and as-builts.
        /// </summary>
        [Required]
        [StringLength(100)]
        public string Name { get; set; }
        [Required]
        [Column("Compliance_Document_Description")]
        [StringLength(255)]
        public string ComplianceDocumentDescription { get; set; }
        [Column("Date_Uploaded", TypeName = "datetime")]
        public DateTime DateUploaded { get; set; }
        [Required]
        [Column("Compliance_Document")]
        public string ComplianceDocument1 { get; set; }

        /// <summary>
        /// Pairs with the ComplianceDocument collection on Project; null when ProjectId is null.
        /// </summary>
        [ForeignKey("ProjectId")]
        [InverseProperty("ComplianceDocument")]
        public virtual Project Project { get; set; }
    }
}
