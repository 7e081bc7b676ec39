/*
 * Link entity joining a client quote to a line item with the quantity quoted. No property carries
 * [Key], and both foreign keys are nullable.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Client_Quote_Line_Item")]
    public class ClientQuoteLineItem
    {
        [Column("Line_Item_ID")]
        public int? LineItemId { get; set; }
        [Column("ClientQuote_ID")]
        public int? ClientQuoteId { get; set; }
        /// <summary>
        /// Not nullable, so an unset quantity is zero.
        /// </summary>
        [Column("LineItem_Quantity")]
        public int LineItemQuantity { get; set; }

        [ForeignKey("ClientQuoteId")]
        public virtual ClientQuote ClientQuote { get; set; }
        [ForeignKey("LineItemId")]
        public virtual LineItem LineItem { get; set; }
    }
}
