/*
 * Flat shape combining a line item's name and price with its price-set date, material numbers and
 * the names of its package type, unit and site type. It has no key, no [Table] attribute and no
 * navigation properties, so it only carries scalar values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class GetLineItemPrices
    {
        [Column("line_Item_Id")]
        public int? LineItemId { get; set; }
        [Required]
        [Column("Line_Item_Name")]
        [StringLength(100)]
        public string LineItemName { get; set; }
        /// <summary>
        /// A double with no [Column] attribute, so it maps to a column named Price.
        /// </summary>
        public double Price { get; set; }
        /// <summary>
        /// Stored as date, so any time of day is dropped.
        /// </summary>
        [Column("price_Set_Date", TypeName = "date")]
        public DateTime PriceSetDate { get; set; }
        [Required]
        [Column("SAP_Material_ID")]
        [StringLength(22)]
        public string SapMaterialId { get; set; }
        [Required]
        [Column("Vendor_Material_Number")]
        [StringLength(22)]
        public string VendorMaterialNumber { get; set; }
        [Required]
        [Column("Package_Type_Name")]
        [StringLength(75)]
        public string PackageTypeName { get; set; }
        [Required]
        [Column("Unit_Name")]
        [StringLength(100)]
        public string UnitName { get; set; }
        [Required]
        [Column("Site_Type_Name")]
        [StringLength(50)]
        public string SiteTypeName { get; set; }
    }
}
