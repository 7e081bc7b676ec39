/*
 * Lookup entity for Site_Type rows: a named, described category. Line items and projects both
 * point to it, and it reaches them through two one-to-many collections.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Site_Type")]
    public partial class SiteType
    {
        public SiteType()
        {
            // Both collections start empty, so related line items and projects can be attached to
            // a new site type without null checks.
            LineItem = new HashSet<LineItem>();
            Project = new HashSet<Project>();
        }

        [Key]
        [Column("Site_Type_ID")]
        public int SiteTypeId { get; set; }
        [Required]
        [Column("Site_Type_Name")]
        [StringLength(50)]
        public string SiteTypeName { get; set; }
        [Required]
        [Column("Site_Type_Description")]
        [StringLength(255)]
        public string SiteTypeDescription { get; set; }

        [InverseProperty("SiteType")]
        public virtual ICollection<LineItem> LineItem { get; set; }
        [InverseProperty("SiteType")]
        public virtual ICollection<Project> Project { get; set; }
    }
}
