/*
 * A flat row that pairs a client quote's line item, its price and its quantity with the project
 * and client names, so a quote can be listed without any navigation properties.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public partial class AllQuoteLineItems
    {
        [Column("Client_Quote_ID")]
        public int ClientQuoteId { get; set; }
        /// <summary>
        /// Nullable, so a row may carry a line name without a line item id.
        /// </summary>
        [Column("Line_Item_ID")]
        public int? LineItemId { get; set; }
        [Required]
        [Column("Line_Item_Name")]
        [StringLength(100)]
        public string LineItemName { get; set; }
        public double Price { get; set; }
        [Column("LineItem_Quantity")]
        public int LineItemQuantity { get; set; }
        [Required]
        [Column("Project_Name")]
        [StringLength(50)]
        public string ProjectName { get; set; }
        [Required]
        [Column("Client_Name")]
        [StringLength(25)]
        public string ClientName { get; set; }
    }
}
