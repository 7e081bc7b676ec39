/*
 * Carries one quote price amount, held as a string rather than a number.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class QuotePrice
    {
        public string QuotePriceAmount { get; set; }
    }
}
