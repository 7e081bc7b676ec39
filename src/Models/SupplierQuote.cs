/*
 * Entity for a quote received from a supplier for a project. Both links are optional foreign keys.
 * It collects the purchase orders later made against the quote.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Supplier_Quote")]
    public partial class SupplierQuote
    {
        public SupplierQuote()
        {
            // The purchase order set starts empty, so orders can be added to an unsaved quote.
            SupplierQuotePurchaseOrder = new HashSet<SupplierQuotePurchaseOrder>();
        }

        [Key]
        [Column("Supplier_Quote_ID")]
        public int SupplierQuoteId { get; set; }
        /// <summary>
        /// Holds the quote itself in a required column with no length cap. The 1 suffix is needed
        /// because a member cannot share its class's name.
        /// </summary>
        [Required]
        [Column("Supplier_Quote")]
        public string SupplierQuote1 { get; set; }
        /// <summary>
        /// Mapped to the SQL date type, so only the calendar day is stored and any time part is
        /// dropped.
        /// </summary>
        [Column("Date_Recieved", TypeName = "date")]
        public DateTime DateRecieved { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        [Column("Supplier_ID")]
        public int? SupplierId { get; set; }

        [ForeignKey("ProjectId")]
        [InverseProperty("SupplierQuote")]
        public virtual Project Project { get; set; }
        [ForeignKey("SupplierId")]
        [InverseProperty("SupplierQuote")]
        public virtual Supplier Supplier { get; set; }
        [InverseProperty("SupplierQuote")]
        public virtual ICollection<SupplierQuotePurchaseOrder> SupplierQuotePurchaseOrder { get; set; }
    }
}
