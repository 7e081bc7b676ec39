/*
 * A proof of payment: its id, its text payload and the date it was received.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels.Invoicing
{
    public class ProofOfPaymentViewModel
    {
        public int ProofOfPaymentId { get; set; }
        public string ProofOfPayment1 { get; set; }
        public DateTime DateReceived { get; set; }

    }
}
