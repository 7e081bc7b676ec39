/*
 * Entity for a compliance document held for one employee: name, description, expiry time and the
 * document itself as a required string. It has no [Table] attribute, so the table name follows EF
 * convention.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class EmployeeComplianceDoc
    {
        [Key]
        [Column("EmployeeComplianceDoc_ID")]
        public int EmployeeComplianceDocId { get; set; }
        /// <summary>
        /// Not nullable, so every document must belong to an employee; this pairs with
        /// Employee.EmployeeComplianceDoc.
        /// </summary>
        [Column("Employee_ID")]
        public int EmployeeId { get; set; }
        [Required]
        [Column("EmployeeComplianceDoc_Name")]
        [StringLength(50)]
        public string EmployeeComplianceDocName { get; set; }
        [Required]
        [Column("EmployeeComplianceDoc_Description")]
        [StringLength(50)]
        public string EmployeeComplianceDocDescription { get; set; }
        /// <summary>
        /// Not nullable; if never set, it holds DateTime.MinValue.
        /// </summary>
        [Column("EmployeeComplianceDoc_Expiry_Date", TypeName = "datetime")]
        public DateTime EmployeeComplianceDocExpiryDate { get; set; }
        [Required]
        [Column("EmployeeComplianceDoc")]
        public string EmployeeComplianceDoc1 { get; set; }

        [ForeignKey("EmployeeId")]
        [InverseProperty("EmployeeComplianceDoc")]
        public virtual Employee Employee { get; set; }
    }
}
