/*
 * A row for listing a client quote: its number, date, acceptance flag and payload, with the
 * project's name attached for display.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels
{
    public class ReadClientQuotesViewModel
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
