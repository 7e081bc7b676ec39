/*
 * Records a proof of payment with its receipt date; many Invoice entities can refer to one record
 * through their ProofOfPayment navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Proof_of_Payment")]
    public class ProofOfPayment
    {
        public ProofOfPayment()
        {
            this.Invoice = new HashSet<Invoice>();
        }
    
        [Key]
        [Column("Proof_of_Payment_ID")]
        public int ProofOfPaymentId { get; set; }
        
        /// <summary>
        /// Named with a 1 suffix because C# forbids a member sharing its class name.
        /// </summary>
        [Column("Proof_of_Payment")]
        public string ProofOfPayment1 { get; set; }
        
        [Column("Date_received", TypeName = "date")]
        public System.DateTime DateReceived { get; set; }
    
        [InverseProperty("ProofOfPayment")]
        public virtual ICollection<Invoice> Invoice { get; set; }
    }
}
