/*
 * Holds one flat row pairing a line item's identifiers and name with a unit name and a price; it
 * declares no Table or Key attribute, so it describes a result shape rather than a keyed table.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class GetLineItemWithPrice
    {
        [Column("Line_Item_ID")]
        public int LineItemId { get; set; }

        [Required]
        [Column("Line_Item_Name")]
        [StringLength(100)]
        public string LineItemName { get; set; }

        [Required]
        [Column("Vendor_Material_Number")]
        [StringLength(22)]
        public string VendorMaterialNumber { get; set; }

        [Required]
        [Column("SAP_MAterial_ID")]
        [StringLength(22)]
        public string SapMaterialId { get; set; }

        [Column("Unit_Type_ID")]
        public int? UnitTypeId { get; set; }

        [Required]
        [Column("Unit_Name")]
        [StringLength(100)]
        public string UnitName { get; set; }

        /// <summary>
        /// Having no Column attribute, this binds to a column named Price.
        /// </summary>
        public double Price { get; set; }
    }
}
