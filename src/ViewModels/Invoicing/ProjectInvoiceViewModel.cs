/*
 * Has the same fields as InvoicingViewModel, plus an optional percentage held as text.
 */
using System;

namespace WelteLin.ViewModels.Invoicing
{
    public class ProjectInvoiceViewModel
    {
        public int InvoiceId { get; set; }

        public int? ClientQuoteId { get; set; }

        public DateTime DateSent { get; set; }

        public DateTime? DatePaid { get; set; }

        public int? InvoiceReceiptNumber { get; set; }

        public int? ProofOfPaymentId { get; set; }

        public int InvoiceTypeId { get; set; }

        /// <summary>
        /// Stored as a string, so any arithmetic on it needs a parse first.
        /// </summary>
        public string? InvoicePercentage { get; set; }

        public string InvoiceFile { get; set; }
    }
}
