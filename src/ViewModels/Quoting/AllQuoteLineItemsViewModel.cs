/*
 * The view-side copy of an AllQuoteLineItems row: a quote's line item with its price and quantity,
 * labelled with the project and client names.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.ViewModels.Quoting
{
    public class AllQuoteLineItemsViewModel
    {
        public int ClientQuoteId { get; set; }

        public int? LineItemId { get; set; }

        public string LineItemName { get; set; }

        public double Price { get; set; }

        public int LineItemQuantity { get; set; }

        public string ProjectName { get; set; }

        public string ClientName { get; set; }
    }
}
