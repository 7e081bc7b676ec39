/*
 * New-user input tying an optional EmployeeId to sign-in fields: e-mail, username, password, and a
 * security question with its answer.
 */
using WelteLin.Models;

#nullable disable
namespace WelteLin.ViewModels
{
    public class CreateUserViewModel
    {
     
        public int UserId { get; set; }
        public int? EmployeeId { get; set; }
        public string UserEmail { get; set; }
        public string Username { get; set; }
        public string UserPassword { get; set; }
        public string SecurityQuestion { get; set; }
        public string SecurityAnswer { get; set; }
    }
}
