/*
 * Offers a single POST endpoint that builds a fixed test message with one recipient, subject, body
 * and name and passes it to the injected email sender.
 */
using EmailService;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MailController : Controller
    {

        private readonly IEmailSender _emailSender;

        public MailController(IEmailSender emailSender)
        {
            _emailSender = emailSender;
        }

        [HttpPost]
        public async Task<ActionResult<string>> SendMail()
        {
            try
            {
                var message = new Message(new string[] { "test.recipient@mail.example" }, "Test email", "This is the content from our email." , "Test Name");
                // An exception thrown by this call becomes the string "failure". Either string is
                // returned with status 200.
                _emailSender.SendEmail(message);
                return "success";
            }
            catch (Exception)
            {   
                return "failure";
            }
        }
    }
}
