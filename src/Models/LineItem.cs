/*
 * Maps a Line_Item row holding material numbers and a name, optionally classified by package, unit
 * and site type, with its price records in Price and its quote usage in ClientQuoteLineItem.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Line_Item")]
    public class LineItem
    {
        public LineItem()
        {
            // Only Price is preset to an empty set; ClientQuoteLineItem starts null on a newly
            // constructed item.
            Price = new HashSet<Price>();
        }

        [Key]
        [Column("Line_Item_ID")]
        public int LineItemId { get; set; }

        [Required]
        [Column("SAP_Material_ID")]
        [StringLength(22)]
        public string SapMaterialId { get; set; }

        [Required]
        [Column("Vendor_Material_Number")]
        [StringLength(22)]
        public string VendorMaterialNumber { get; set; }

        [Required]
        [Column("Line_Item_Name")]
        [StringLength(100)]
        public string LineItemName { get; set; }

        /// <summary>
        /// All three classification keys are nullable, so each of PackageType, UnitType and
        /// SiteType may be absent.
        /// </summary>
        [Column("Package_Type_ID")]
        public int? PackageTypeId { get; set; }

        [Column("Unit_Type_ID")]
        public int? UnitTypeId { get; set; }


        [Column("Site_Type_ID")]
        public int? SiteTypeId { get; set; }

        [ForeignKey("PackageTypeId")]
        [InverseProperty("LineItem")]
        public virtual PackageType PackageType { get; set; }

        [ForeignKey("SiteTypeId")]
        [InverseProperty("LineItem")]
        public virtual SiteType SiteType { get; set; }

        [ForeignKey("UnitTypeId")]
        [InverseProperty("LineItem")]
        public virtual UnitType UnitType { get; set; }

        /// <summary>
        /// Pairs with Price.LineItem, so each Price row whose LineItemId matches this key appears
        /// here.
        /// </summary>
        [InverseProperty("LineItem")]
        public virtual ICollection<Price> Price { get; set; }

        public virtual ICollection<ClientQuoteLineItem> ClientQuoteLineItem { get; set; }
    }
}
