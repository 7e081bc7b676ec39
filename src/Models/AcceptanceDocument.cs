/*
 * Maps the Acceptance_Document table for Entity Framework: a named acceptance record with dates,
 * notes and a text payload. It may link to one Project, and it owns the Snag rows that point back
 * to it through their AcceptanceDocument property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Acceptance_Document")]
    public partial class AcceptanceDocument
    {
        /// <summary>
        /// Starting Snag as an empty set lets a new document take snags before anything is loaded,
        /// without a null check.
        /// </summary>
        public AcceptanceDocument()
        {
            Snag = new HashSet<Snag>();
        }

        [Key]
        [Column("Acceptance_Document_ID")]
        public int AcceptanceDocumentId { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        [Required]
        [Column("Acceptance_Document_Name")]
        [StringLength(50)]
        public string AcceptanceDocumentName { get; set; }
        /// <summary>
        /// The date column type drops any time of day when the value is saved.
        /// </summary>
        [Column("Date_Created", TypeName = "date")]
        public DateTime DateCreated { get; set; }
        [Column("Accepted_Date", TypeName = "date")]
        public DateTime AcceptedDate { get; set; }
        [Required]
        [StringLength(255)]
        public string Notes { get; set; }
        /// <summary>
        /// C# forbids a member named like its enclosing type, hence the suffix; the Column
        /// attribute maps it back to Acceptance_Document.
        /// </summary>
        [Required]
        [Column("Acceptance_Document")]
        public string AcceptanceDocument1 { get; set; }

        [ForeignKey(nameof(ProjectId))]
        [InverseProperty(nameof(Project.AcceptanceDocument))]
        public virtual Project Project { get; set; }
        [InverseProperty("AcceptanceDocument")]
        public virtual ICollection<Snag> Snag { get; set; }
    }
}
