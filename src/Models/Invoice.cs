/*
 * Maps an invoice row to an optional client quote, an optional proof of payment and a required
 * invoice type, with sent and paid dates, a receipt number and a file value; lacking a Table
 * attribute, its table name follows Entity Framework conventions.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class Invoice
    {
        [Key]
        [Column("Invoice_ID")]
        public int InvoiceId { get; set; }

        [Column("Client_Quote_ID")]
        public int? ClientQuoteId { get; set; }

        /// <summary>
        /// The date column type stores only the day, so a time of day set here is dropped.
        /// </summary>
        [Column("Date_Sent", TypeName = "date")]
        public DateTime DateSent { get; set; }

        [Column("Date_Paid", TypeName = "date")]
        public DateTime? DatePaid { get; set; }

        [Column("Invoice_Receipt_Number")]
        public int? InvoiceReceiptNumber { get; set; }

        [Column("Proof_of_Payment_ID")]
        public int? ProofOfPaymentId { get; set; }

        [Column("Invoice_Type_ID")]
        public int InvoiceTypeId { get; set; }

        public string InvoiceFile { get; set; }

        [ForeignKey("ClientQuoteId")]
        [InverseProperty("Invoice")]
        public virtual ClientQuote ClientQuote { get; set; }

        [ForeignKey("InvoiceTypeId")]
        [InverseProperty("Invoice")]
        public virtual InvoiceType InvoiceType { get; set; }

        [ForeignKey("ProofOfPaymentId")]
        [InverseProperty("Invoice")]
        public virtual ProofOfPayment ProofOfPayment { get; set; }
    }
}
