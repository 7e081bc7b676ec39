/*
 * Maps the Health_and_Safety_Type lookup row, a named type that groups HealthAndSafety records
 * through the paired Hstype navigation.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Health_and_Safety_Type")]
    public class HealthAndSafetyType
    {
        public HealthAndSafetyType()
        {
            // Starting with an empty set lets callers add records to a new type without a null
            // check.
            HealthAndSafety = new HashSet<HealthAndSafety>();
        }

        [Key]
        [Column("HSType_ID")]
        public int HstypeId { get; set; }

        [Required]
        [Column("HS_Type")]
        [StringLength(50)]
        public string HsType { get; set; }

        [InverseProperty("Hstype")]
        public virtual ICollection<HealthAndSafety> HealthAndSafety { get; set; }
    }
}
