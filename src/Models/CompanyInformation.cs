/*
 * Entity for the Company_Information table holding the company's own name, contact, address, tax,
 * registration, vendor and banking details. Every property other than the key is a required string
 * with a maximum length. Validation therefore rejects null, empty or over-long values, and the
 * columns are not nullable. It has no navigation properties and links to no other entity.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Company_Information")]
    public class CompanyInformation
    {
        [Key]
        [Column("Company_Information_ID")]
        public int CompanyInformationId { get; set; }
        [Required]
        [Column("Company_Name")]
        [StringLength(50)]
        public string CompanyName { get; set; }
        [Required]
        [Column("Email_address")]
        [StringLength(100)]
        public string EmailAddress { get; set; }
        [Required]
        [Column("Contact_person")]
        [StringLength(50)]
        public string ContactPerson { get; set; }
        [Required]
        [Column("Company_Address")]
        [StringLength(100)]
        public string CompanyAddress { get; set; }
        /// <summary>
        /// Ten characters at most, the same limit as Client.VatNo.
        /// </summary>
        [Required]
        [Column("VAT")]
        [StringLength(10)]
        public string Vat { get; set; }
        [Required]
        [Column("Registration_number")]
        [StringLength(14)]
        public string RegistrationNumber { get; set; }
        [Required]
        [Column("TEL_number")]
        [StringLength(14)]
        public string TelNumber { get; set; }
        [Required]
        [StringLength(14)]
        public string Fax { get; set; }
        [Required]
        [Column("Vendor_number")]
        [StringLength(14)]
        public string VendorNumber { get; set; }
        [Required]
        [StringLength(50)]
        public string BankName { get; set; }
        /// <summary>
        /// Kept as a string, so leading zeros survive, with at most 13 characters.
        /// </summary>
        [Required]
        [Column("Account_Number")]
        [StringLength(13)]
        public string AccountNumber { get; set; }
        [Required]
        [Column("Branch_Code")]
        [StringLength(10)]
        public string BranchCode { get; set; }
    }
}
