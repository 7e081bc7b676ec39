/*
 * Lookup entity naming a unit type. Line items refer to it, and it lists them through the LineItem
 * collection.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Unit_Type")]
    public partial class UnitType
    {
        public UnitType()
        {
            // The collection starts empty, so line items can be attached to a new unit type before
            // it is saved.
            LineItem = new HashSet<LineItem>();
        }

        [Key]
        [Column("Unit_Type_ID")]
        public int UnitTypeId { get; set; }
        [Required]
        [Column("Unit_Name")]
        [StringLength(100)]
        public string UnitName { get; set; }

        [InverseProperty("UnitType")]
        public virtual ICollection<LineItem> LineItem { get; set; }
    }
}
