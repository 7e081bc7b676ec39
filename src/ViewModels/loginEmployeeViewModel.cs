/*
 * Joins a user's sign-in fields, the user id, optional EmployeeId, e-mail, username, password,
 * security question and answer, with EmplyeeTypeName and PhoneNumber, so one object describes both
 * the account and the linked employee.
 */
using WelteLin.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;

namespace WelteLin.ViewModels
{
    public class loginEmployeeViewModel : Controller
    {

        public int UserId { get; set; }
        public int? EmployeeId { get; set; }
        public string UserEmail { get; set; }
        public string Username { get; set; }
        public string UserPassword { get; set; }
        public string SecurityQuestion { get; set; }
        public string SecurityAnswer { get; set; }

        public string EmplyeeTypeName { get; set; }
        public string PhoneNumber { get; set; }
    }
}
