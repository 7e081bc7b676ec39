/*
 * A client purchase order: its id, document payload, received date and optional quote link.
 */
using System;

namespace WelteLin.ViewModels.Quoting
{
    public class PurchaseOrderViewModel
    {
        public int ClientPoId { get; set; }

        public string ClientPoDoc { get; set; }

        public DateTime ClientPoDateReceived { get; set; }

        public int? ClientQuoteId { get; set; }

    }
}
