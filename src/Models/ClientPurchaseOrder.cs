/*
 * Entity for the Client_Purchase_Order table: a purchase-order document received from a client,
 * linked to a client quote through an optional foreign key.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Client_Purchase_Order")]
    public class ClientPurchaseOrder
    {
        [Key]
        [Column("ClientPO_ID")]
        public int ClientPoId { get; set; }
        [Required]
        [Column("ClientPO_Doc")]
        public string ClientPoDoc { get; set; }
        /// <summary>
        /// The date column type keeps no time of day, so any time part is dropped.
        /// </summary>
        [Column("ClientPO_DateReceived", TypeName = "date")]
        public DateTime ClientPoDateReceived { get; set; }
        [Column("Client_Quote_ID")]
        public int? ClientQuoteId { get; set; }

        [ForeignKey("ClientQuoteId")]
        [InverseProperty("ClientPurchaseOrder")]
        public virtual ClientQuote ClientQuote { get; set; }
    }
}
