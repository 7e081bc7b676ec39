/*
 * One price for a line item, with the date it was set.
 */
using System;

#nullable disable

namespace WelteLin.ViewModels
{
    public class PriceViewModel
    {
        public int PriceId { get; set; }
        public double Price1 { get; set; }
        public DateTime PriceSetDate { get; set; }
        public int LineItemId { get; set; }
    }
}
