/*
 * Lets a user reset a password in three calls. sendCode looks the user up by email and has the
 * Twilio Verify service text a code to their phone. verifyCode checks that code with Twilio and,
 * on approval, returns a signed JWT. updatePassword requires an authenticated caller and stores a
 * new hashed password. The user id returned by the first call is what the client sends back with
 * the code, and the token's "Id" claim must match the id in the final request. Phone numbers are
 * kept in local form and rewritten to international form before each Twilio call.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.Tokens;
using Twilio;
using Twilio.Clients;
using Twilio.Rest.Verify.V2.Service;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ResetPasswordController : Controller
    {
        private readonly AppDBContext _appDbContext;
        readonly IRepository _repository;
        private readonly IMapper _mapper;
        public ResetPasswordController(IRepository repository, IMapper mapper, AppDBContext appDbContext)
        {
            _repository = repository;
            _mapper = mapper;
            _appDbContext = appDbContext;
        }

        /// <summary>
        /// Success answers 200 with the user's id, which the client needs for verifyCode. An email
        /// with no matching user falls through to the 500 at the end.
        /// </summary>
        [Route("sendCode/{email}")]
        [HttpPost("{email}")]
        public async Task<IActionResult> verifyEmailAsync(string email)
        {
            try
            {
                UserLogin userLogin = await _repository.GetUserDetails(email);
                loginEmployeeViewModel employee = _mapper.Map<loginEmployeeViewModel>(userLogin);

                if (userLogin != null)
                {
                    // sendCode runs synchronously. If Twilio or the phone rewrite throws, the
                    // catch below turns it into a 500 that includes the exception message.
                    sendCode(employee);
                    return this.Ok(new { UserId = employee.UserId, StatusCode = this.StatusCode(201) });
                }
            }
            catch (Exception e)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, $"Database Failure {e.Message}");
            }


            return this.StatusCode(StatusCodes.Status500InternalServerError, $"Database Failure ");
        }

        /// <summary>
        /// Initialises the static Twilio client with account credentials before each send, then
        /// asks Verify to create an SMS verification. This code never generates or stores the code
        /// itself.
        /// </summary>
        private static void sendCode(loginEmployeeViewModel user)
        {

            string accountSid = "YOUR_TWILIO_ACCOUNT_SID";
            string authToken = "YOUR_TWILIO_AUTH_TOKEN";

            TwilioClient.Init(accountSid, authToken);

            //change to 27 for country code and remove starting 0 from cell with #
            string cell = "+27" + user.PhoneNumber.Remove(0, 1);

            // Get the Verification via serviceSid and sid
            VerificationResource.Create(
                pathServiceSid: "YOUR_TWILIO_VERIFY_SERVICE_SID",
                to: cell,
                channel: "sms"
            );

        }
        [Route("verifyCode")]
        [HttpPost]
        public async Task<IActionResult> verifyCode(VerifyCode verifyCode)
        {

            string accountSid = "YOUR_TWILIO_ACCOUNT_SID";
            string authToken = "YOUR_TWILIO_AUTH_TOKEN";

            // Looks the user up by the id returned from sendCode, not by email.
            UserLogin userLogin = await _repository.GetUserDetailsVerify(verifyCode.ID);
            loginEmployeeViewModel user = _mapper.Map<loginEmployeeViewModel>(userLogin);

            // Same rewrite as sendCode, so Twilio checks against the number the code was sent to:
            // 0821234567 becomes +27821234567.
            string newNumber = "+27" + user.PhoneNumber.Remove(0, 1);

            TwilioClient.Init(accountSid, authToken);

            // Get the Verification via serviceSid and sid
            var verificationCheck = VerificationCheckResource.Create(
                pathServiceSid: "YOUR_TWILIO_VERIFY_SERVICE_SID",
                code: verifyCode.code,
                to: newNumber
            );

            // Any status other than "approved" falls through to the 405 reply below.
            if (verificationCheck.Status == "approved")
            {
                // The verified user gets a short-lived token that updatePassword asks for.
                var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes("YOUR_JWT_SIGNING_KEY_PLACEHOLDER"));
                // The "Id" claim carries the user id that updatePassword compares with the
                // request. The token expires ten minutes after issue and is signed with
                // HMAC-SHA256 over the symmetric key.
                var token = new JwtSecurityToken(
                   issuer: "http://localhost:11763",
                   audience: "http://localhost:4200",
                   new[] { new Claim("Id", user.UserId.ToString()) }, expires: DateTime.UtcNow.AddMinutes(10),
                   signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
                // The HTTP status is 200 from Ok. The StatusCode member is a status-code result
                // serialised into the body, so clients read 201 there rather than from the
                // response line.
                return this.Ok(new { UserId = user.UserId, UsrToken = new JwtSecurityTokenHandler().WriteToken(token), StatusCode = this.StatusCode(201) });
            }

            // A failed check still answers HTTP 200, with 405 carried in the body.
            return this.Ok(new { StatusCode = this.StatusCode(405) });


        }

        [Route("updatePassword")]
        [HttpPut]
        [Authorize]
        public async Task<IActionResult> ChangePasswordUser(updatePasswordViewModel model)
        {
            try
            {
                // Only the user named in the token: one verified by code, or signed in.
                if (User.FindFirst("Id")?.Value != model.userID.ToString())
                    return this.Forbid();

                // The stored entity is loaded so that the later map writes onto it and
                // SaveChangesAsync persists the change.
                var result = await _repository.GetUserDetailsAsync(model.userID);
                if (result == null)
                    return this.NotFound();

                // Every field except the password is copied from the stored record, so mapping
                // back onto it leaves those fields as they were and replaces only the password
                // with the UserController.HashPassword result.
                CreateUserViewModel user = new CreateUserViewModel()
                {
                    UserId = result.UserId,
                    EmployeeId = result.EmployeeId,
                    UserEmail = result.UserEmail,
                    Username = result.Username,
                    UserPassword = UserController.HashPassword(model.newPassword),
                    SecurityQuestion = result.SecurityQuestion,
                    SecurityAnswer = result.SecurityAnswer
                };
                user.UserId = model.userID;

                _mapper.Map(user, result);

                if (await _repository.SaveChangesAsync())
                {
                    return this.Ok(new { StatusCode = this.StatusCode(201) });
                }
            }
            catch (Exception e)
            {
                // Appends the inner exception. When there is none, the null adds no text and the
                // message is just "Database Failure".
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure" + e.InnerException);
            }
            // Reached when SaveChangesAsync reports false; answers HTTP 200 with 405 in the body.
            return this.Ok(new { StatusCode = this.StatusCode(405) });
        }



    }
}
