/*
 * Client quote with number, date, acceptance flag and ClientQuote1; ProjectName travels beside the
 * nullable ProjectId, and QuoteAccepted defaults to false.
 */
using System;
using WelteLin.Models;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class ClientQuoteViewModel
    {
        public int ClientQuoteId { get; set; }
        public int? ProjectId { get; set; }
        public int ClientQuoteNumber { get; set; }
        public DateTime ClientQuoteDate { get; set; }
        public bool QuoteAccepted { get; set; }
        public string ClientQuote1 { get; set; }
        public string ProjectName { get; set; }

    }
}
