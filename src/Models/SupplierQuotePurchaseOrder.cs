/*
 * Entity for a purchase order made against a supplier quote. It stores the order content, the day
 * it was made and the quote it refers to.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Supplier_Quote_Purchase_Order")]
    public partial class SupplierQuotePurchaseOrder
    {
        [Key]
        [Column("Supplier_PO_ID")]
        public int SupplierPoId { get; set; }
        /// <summary>
        /// The SQL date type keeps only the day, so a value such as 14:30 on a given date is saved
        /// as that date alone.
        /// </summary>
        [Column("Date_Made", TypeName = "date")]
        public DateTime DateMade { get; set; }
        [Required]
        [Column("Supplier_Purchase_Order")]
        public string SupplierPurchaseOrder { get; set; }
        /// <summary>
        /// Nullable foreign key behind the SupplierQuote navigation, paired with the quote's order
        /// collection.
        /// </summary>
        [Column("Supplier_Quote_ID")]
        public int? SupplierQuoteId { get; set; }

        [ForeignKey("SupplierQuoteId")]
        [InverseProperty("SupplierQuotePurchaseOrder")]
        public virtual SupplierQuote SupplierQuote { get; set; }
    }
}
