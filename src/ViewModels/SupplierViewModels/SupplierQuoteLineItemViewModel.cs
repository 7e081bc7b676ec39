/*
 * Links a supplier quote to a line item with a quantity.
 */
using WelteLin.Models;

namespace WelteLin.ViewModels.SupplierViewModels
{
    public class SupplierQuoteLineItemViewModel
    {
        public int? SupplierQuoteId { get; set; }

        public int? LineItemId { get; set; }

        public int Quantity { get; set; }
    }
}
