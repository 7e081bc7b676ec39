/*
 * Entity for the Commission_Document table: a named document stored as a required string, with its
 * upload time. It is optionally tied to a project, whose CommissionDocument collection is the
 * other end of the link.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Commission_Document")]
    public class CommissionDocument
    {
        [Key]
        [Column("Commission_Document_ID")]
        public int CommissionDocumentId { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        [Required]
        [StringLength(100)]
        public string Name { get; set; }
        /// <summary>
        /// If never set, this holds DateTime.MinValue.
        /// </summary>
        [Column("Date_Uploaded", TypeName = "datetime")]
        public DateTime DateUploaded { get; set; }
        [Required]
        [Column("Commission_Document")]
        public string CommissionDocument1 { get; set; }

        [ForeignKey("ProjectId")]
        [InverseProperty("CommissionDocument")]
        public virtual Project Project { get; set; }
    }
}
