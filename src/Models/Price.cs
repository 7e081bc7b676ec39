/*
 * Maps one price value for a line item together with the time it was set, linked optionally
 * through LineItemId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class Price
    {
        [Key]
        [Column("Price_ID")]
        public int PriceId { get; set; }

        /// <summary>
        /// C# forbids a member named like its enclosing type, so the property is Price1 while the
        /// column stays Price.
        /// </summary>
        [Column("Price")]
        public double Price1 { get; set; }

        [Column("price_Set_Date", TypeName = "datetime")]
        public DateTime PriceSetDate { get; set; }

        [Column("Line_Item_ID")]
        public int? LineItemId { get; set; }

        [ForeignKey("LineItemId")]
        [InverseProperty("Price")]
        public virtual LineItem LineItem { get; set; }
    }
}
