/*
 * Entity for a snag: a named item with a description, a creation time and a short note. It may be
 * attached to one acceptance document.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public partial class Snag
    {
        [Key]
        [Column("Snag_ID")]
        public int SnagId { get; set; }
        [Required]
        [Column("Snag_Item")]
        [StringLength(50)]
        public string SnagItem { get; set; }
        [Required]
        [Column("Snag_Description")]
        [StringLength(255)]
        public string SnagDescription { get; set; }
        [Column("Date_Created", TypeName = "datetime")]
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// Required, but capped at 50 characters, far shorter than the 255 allowed for the
        /// description.
        /// </summary>
        [Required]
        [StringLength(50)]
        public string Note { get; set; }
        /// <summary>
        /// When this is null, the snag belongs to no acceptance document and the navigation below
        /// stays empty.
        /// </summary>
        [Column("Acceptance_Document_ID")]
        public int? AcceptanceDocumentId { get; set; }

        /// <summary>
        /// InverseProperty ties this navigation to AcceptanceDocument's Snag collection.
        /// </summary>
        [ForeignKey("AcceptanceDocumentId")]
        [InverseProperty("Snag")]
        public virtual AcceptanceDocument AcceptanceDocument { get; set; }
    }
}
