/*
 * Lookup entity for the Employee_Type table describing a kind of employee; each type lists every
 * employee whose EmpType navigation points to it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    [Table("Employee_Type")]
    public class EmployeeType
    {
        /// <summary>
        /// Starts Employee as an empty set, so employees can be added to a new type without a null
        /// check.
        /// </summary>
        public EmployeeType()
        {
            Employee = new HashSet<Employee>();
        }

        [Key]
        [Column("EmpType_ID")]
        public int EmpTypeId { get; set; }
        [Required]
        [Column("EmpType_Description")]
        [StringLength(255)]
        public string EmpTypeDescription { get; set; }

        [InverseProperty("EmpType")]
        public virtual ICollection<Employee> Employee { get; set; }
    }
}
