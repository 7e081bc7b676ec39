/*
 * Links a line item to a client quote by nullable ids; the quantity defaults to zero when not set.
 */
using WelteLin.Models;

#nullable disable

namespace WelteLin.ViewModels
{
    public partial class ClientQuoteLineItemViewModel
    {


        public int? LineItemId { get; set; }
        public int? ClientQuoteId { get; set; }
        public int LineItemQuantity { get; set; }
    }
}
