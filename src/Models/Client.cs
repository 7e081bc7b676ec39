/*
 * Entity for a client's contact, tax, address and registration details, each stored as a required,
 * length-limited string. The class has no [Table] attribute, so its table name is left to EF
 * convention. A client owns a collection of projects, linked through the Client navigation on
 * Project.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class Client
    {
        /// <summary>
        /// Starts Project as an empty set, so projects can be added to a new client before it is
        /// saved without a null check.
        /// </summary>
        public Client()
        {
            Project = new HashSet<Project>();
        }

        [Key]
        [Column("Client_ID")]
        public int ClientId { get; set; }
        [Required]
        [Column("Client_Name")]
        [StringLength(25)]
        public string ClientName { get; set; }
        [Required]
        [StringLength(25)]
        public string Email { get; set; }
        [Required]
        [Column("Tel_No")]
        [StringLength(14)]
        public string TelNo { get; set; }
        [Required]
        [Column("Fax_No")]
        [StringLength(14)]
        public string FaxNo { get; set; }
        [Required]
        [Column("Vat_No")]
        [StringLength(10)]
        public string VatNo { get; set; }
        [Required]
        [Column("PO_box")]
        [StringLength(14)]
        public string PoBox { get; set; }
        [Required]
        [Column("Street_Address")]
        [StringLength(25)]
        public string StreetAddress { get; set; }
        [Required]
        [StringLength(25)]
        public string City { get; set; }
        [Required]
        [StringLength(25)]
        public string Province { get; set; }
        /// <summary>
        /// Capped at five characters; longer input fails StringLength validation.
        /// </summary>
        [Required]
        [Column("Zip_code")]
        [StringLength(5)]
        public string ZipCode { get; set; }
        [Required]
        [Column("Company_Reg_No")]
        [StringLength(14)]
        public string CompanyRegNo { get; set; }

        [InverseProperty("Client")]
        public virtual ICollection<Project> Project { get; set; }
    }
}
