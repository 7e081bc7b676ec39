/*
 * Account fields for one user: email, username, password, security question and answer, and
 * employee type name. EmployeeId is nullable, so a user need not link to an employee.
 */
using System.ComponentModel.DataAnnotations;

namespace WelteLin.ViewModels
{
    public class UserLoginViewModel
    {
        public int UserId { get; set; }
        public int? EmployeeId { get; set; }
        public string UserEmail { get; set; }

        public string Username { get; set; }
        public string UserPassword { get; set; }
        public string SecurityQuestion { get; set; }
        public string SecurityAnswer { get; set; }
        public string EmplyeeTypeName { get; set; }
    }
}
