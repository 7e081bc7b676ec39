/*
 * Entity for the Client_Quote table: a dated quote for a project, with an acceptance flag and the
 * quote content as a string. A quote is the parent of purchase orders, invoices and quote line
 * items, and each of these points back through its ClientQuote navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Client_Quote")]
    public class ClientQuote
    {
        /// <summary>
        /// Only ClientPurchaseOrder and Invoice start as empty sets. ClientQuoteLineItem stays null
        /// on a new quote until it is assigned or loaded.
        /// </summary>
        public ClientQuote()
        {
            ClientPurchaseOrder = new HashSet<ClientPurchaseOrder>();
            Invoice = new HashSet<Invoice>();
        }

        [Key]
        [Column("Client_Quote_ID")]
        public int ClientQuoteId { get; set; }
        [Column("Project_ID")]
        public int? ProjectId { get; set; }
        [Column("Client_Quote_Date", TypeName = "date")]
        public DateTime ClientQuoteDate { get; set; }
        [Column("Quote_Accepted")]
        public bool QuoteAccepted { get; set; }
        /// <summary>
        /// No [Required] or length limit, so null is allowed.
        /// </summary>
        [Column("Client_Quote")]
        public string ClientQuote1 { get; set; }

        [ForeignKey("ProjectId")]
        [InverseProperty("ClientQuote")]
        public virtual Project Project { get; set; }
        [InverseProperty("ClientQuote")]
        public virtual ICollection<ClientPurchaseOrder> ClientPurchaseOrder { get; set; }
        [InverseProperty("ClientQuote")]
        public virtual ICollection<Invoice> Invoice { get; set; }
        public virtual ICollection<ClientQuoteLineItem> ClientQuoteLineItem{ get; set; }
    }
}
