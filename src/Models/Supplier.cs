/*
 * Entity for a supplier's contact, tax and address details, together with the quotes received from
 * it. Every string property is Required and carries a StringLength cap. Model validation enforces
 * that cap, and it also sizes the database column.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public partial class Supplier
    {
        public Supplier()
        {
            // The quote set starts empty, so quotes can be attached to a new supplier before it is
            // saved.
            SupplierQuote = new HashSet<SupplierQuote>();
        }

        [Key]
        [Column("Supplier_ID")]
        public int SupplierId { get; set; }
        [Required]
        [Column("Supplier_Name")]
        [StringLength(100)]
        public string SupplierName { get; set; }
        [Required]
        [StringLength(100)]
        public string Email { get; set; }
        /// <summary>
        /// At most 13 characters. A ten-digit number fits even with a leading plus and two spaces,
        /// but a longer formatted number fails validation.
        /// </summary>
        [Required]
        [Column("Supplier_Tel_no")]
        [StringLength(13)]
        public string SupplierTelNo { get; set; }
        [Required]
        [Column("Supplier_Fax_no")]
        [StringLength(140)]
        public string SupplierFaxNo { get; set; }
        /// <summary>
        /// At most 10 characters, so anything longer is rejected before it reaches the database.
        /// </summary>
        [Required]
        [Column("Supplier_Vat_no")]
        [StringLength(10)]
        public string SupplierVatNo { get; set; }
        [Required]
        [Column("Supplier_Po_box")]
        [StringLength(20)]
        public string SupplierPoBox { get; set; }
        [Required]
        [Column("Supplier_Street_Address")]
        [StringLength(100)]
        public string SupplierStreetAddress { get; set; }
        [Required]
        [Column("Supplier_City")]
        [StringLength(50)]
        public string SupplierCity { get; set; }
        [Required]
        [Column("Supplier_Province")]
        [StringLength(50)]
        public string SupplierProvince { get; set; }
        [Required]
        [Column("Supplier_Zip_Code")]
        [StringLength(10)]
        public string SupplierZipCode { get; set; }

        /// <summary>
        /// Paired with SupplierQuote's Supplier navigation, which uses SupplierId as its foreign
        /// key.
        /// </summary>
        [InverseProperty("Supplier")]
        public virtual ICollection<SupplierQuote> SupplierQuote { get; set; }
    }
}
