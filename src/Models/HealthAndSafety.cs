/*
 * Maps one Health_and_Safety row, a named and described record with a required file value and a
 * creation time, optionally linked to a type and to employee assignments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Health_and_Safety")]
    public class HealthAndSafety
    {
        [Key]
        [Column("Health_and_Safety_ID")]
        public int HealthAndSafetyId { get; set; }

        [Required]
        [StringLength(50)]
        public string Name { get; set; }

        [Column("Created_Date", TypeName = "datetime")]
        public DateTime CreatedDate { get; set; }

        [Required]
        [Column("Health_and_Safety_Description")]
        [StringLength(255)]
        public string HealthAndSafetyDescription { get; set; }

        [Required]
        [Column("HS_File")]
        public string HsFile { get; set; }

        [Column("HSType_ID")]
        public int? HstypeId { get; set; }

        /// <summary>
        /// Bound to HstypeId and paired with HealthAndSafetyType.HealthAndSafety; because HstypeId
        /// is nullable, a record may have no type.
        /// </summary>
        [ForeignKey("HstypeId")]
        [InverseProperty("HealthAndSafety")]
        public virtual HealthAndSafetyType Hstype { get; set; }
        /// <summary>
        /// No constructor assigns this, so a newly constructed instance holds null here.
        /// </summary>
        public virtual ICollection<EmployeeHealthAndSafety> EmployeeHealthAndSafety { get; set; }
    }
}
