/*
 * A supplier quote: its id, text payload and received date, with optional project and supplier
 * links.
 */
using System;

namespace WelteLin.ViewModels.SupplierViewModels
{
    public class SupplierQuoteViewModel
    {
        public int SupplierQuoteId { get; set; }

        public string SupplierQuote1 { get; set; }

        public DateTime DateRecieved { get; set; }

        public int? ProjectId { get; set; }


        public int? SupplierId { get; set; }

    }
}
