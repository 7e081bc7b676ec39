/*
 * Link entity recording how many units of one line item a supplier quote covers.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Supplier_Quote_Line_Item")]
    public partial class SupplierQuoteLineItem
    {
        [Column("Supplier_Quote_ID")]
        public int? SupplierQuoteId { get; set; }
        [Column("Line_Item_ID")]
        public int? LineItemId { get; set; }
        /// <summary>
        /// Not nullable, so it is 0 when never set.
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        /// No InverseProperty is given, so this navigation is matched to its counterpart by naming
        /// convention.
        /// </summary>
        [ForeignKey("LineItemId")]
        public virtual LineItem LineItem { get; set; }
        [ForeignKey("SupplierQuoteId")]
        public virtual SupplierQuote SupplierQuote { get; set; }
    }
}
