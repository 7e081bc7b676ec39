/*
 * Carries a user's login fields, with column names and length limits, but declares no table or key
 * of its own.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace WelteLin.Models
{
    public class ReadUserLogin
    {
        [Column("User_ID")]
        public int UserId { get; set; }
        /// <summary>
        /// Nullable, so a login need not be tied to an employee.
        /// </summary>
        [Column("Employee_ID")]
        public int? EmployeeId { get; set; }
        [Required]
        [Column("User_Email")]
        [StringLength(150)]
        public string UserEmail { get; set; }
        [Required]
        [StringLength(75)]
        public string Username { get; set; }
        [Required]
        [Column("User_Password")]
        [StringLength(75)]
        public string UserPassword { get; set; }
        /// <summary>
        /// Like the other required strings, this fails validation when null or empty.
        /// </summary>
        [Required]
        [StringLength(255)]
        public string SecurityQuestion { get; set; }
        [Required]
        [StringLength(255)]
        public string SecurityAnswer { get; set; }
    }
}
