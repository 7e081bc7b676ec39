/*
 * Maps the Package_Type lookup row, a named package kind that groups line items through the paired
 * LineItem.PackageType navigation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Package_Type")]
    public class PackageType
    {
        public PackageType()
        {
            // Preset to an empty set so line items can be added to a new package type at once.
            LineItem = new HashSet<LineItem>();
        }

        [Key]
        [Column("Package_Type_ID")]
        public int PackageTypeId { get; set; }

        [Required]
        [Column("Package_Type_Name")]
        [StringLength(75)]
        public string PackageTypeName { get; set; }

        [InverseProperty("PackageType")]
        public virtual ICollection<LineItem> LineItem { get; set; }
    }
}
