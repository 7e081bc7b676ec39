/*
 * Maps the Invoice_Type lookup row, whose description names a kind of invoice and whose Invoice
 * collection pairs with Invoice.InvoiceType.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{    
    [Table("Invoice_Type")]
    public class InvoiceType
    {
        public InvoiceType()
        {
            // An empty set here means a new type can collect invoices without a null check.
            Invoice = new HashSet<Invoice>();
        }

        [Key]
        [Column("Invoice_Type_ID")]
        public int InvoiceTypeId { get; set; }

        [Required]
        [Column("Invoice_Type_Description")]
        [StringLength(255)]
        public string InvoiceTypeDescription { get; set; }

        [InverseProperty("InvoiceType")]
        public virtual ICollection<Invoice> Invoice { get; set; }
    }
}
