/*
 * Notifies every employee returned for the "Quality Control Officer" role that a site visit is due
 * on a project, by WhatsApp through Twilio and by email through IEmailSender. Only the roles named
 * in the Authorize attribute may call it. The project's name and GPS coordinates are read once and
 * placed into both messages for each employee in turn. Any exception, whether it comes from the
 * database, Twilio or the email sender, ends the loop and returns 500 "Database Failure". Messages
 * already sent to earlier employees stay sent.
 */
using AutoMapper;
using EmailService;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class SiteVisitController : ControllerBase
    {
        private readonly IRepository _repository;
        private readonly IEmailSender _emailSender;
        private readonly IMapper _mapper;

        public SiteVisitController(IRepository repository, IEmailSender emailSender, IMapper mapper)
        {
            _repository = repository;
            _emailSender = emailSender;
            _mapper = mapper;
        }


        [Authorize(Roles = "Administrator,Director,Operations Manager")]
        [HttpGet("{ProjectID}")]
        public async Task<ActionResult<string>> Get(int ProjectID)
        {

            try
            {
                
                Project result = await _repository.GetProjectDetailsAsync(ProjectID);
                if (result == null) return NotFound();
                string accountSid = "YOUR_TWILIO_ACCOUNT_SID";
                string authToken = "YOUR_TWILIO_AUTH_TOKEN";

                // Twilio's client is initialised with these credentials before any
                // MessageResource.Create call in the loop.
                TwilioClient.Init(accountSid, authToken);


                Employee[] employees = await _repository.GetAllEmployeeEmailDetails("Quality Control Officer");

                foreach (var employee in employees)
                {

                    string number = employee.PhoneNumber;

                    // Drops the first character and keeps the next nine, so "0821234567" becomes
                    // "821234567" and the recipient becomes "whatsapp:+27821234567". A number
                    // shorter than ten characters, or a null one, throws and lands in the catch.
                    string GetNumberString = number.Substring(1, 9);

                    var messageOptions = new CreateMessageOptions(
                    new PhoneNumber("whatsapp:+27" + GetNumberString));
                    var siteVisitMessage = "Site visit and inspection must take place for construction project --" + result.ProjectName
                                   + "--. The Coordinates of the Project site are as follows: "
                                   + result.GpsCoordinates + ".";
                    messageOptions.From = new PhoneNumber("whatsapp:+14155238886");
                    messageOptions.Body = siteVisitMessage;

                    // Create is a blocking call that sends the message and returns the resource,
                    // whose body is then echoed to the console.
                    var message = MessageResource.Create(messageOptions);
                    System.Console.WriteLine(message.Body);


                    var Emailmessage = new Message(new string[] { employee.EmpEmailAddress }, "Site Visit Request for --" + result.ProjectName
                                   + "--", "This is the content from our email.", "test Name");
                    Emailmessage.Content = "Site visit and inspection must take place for construction project --" + result.ProjectName
                                    + "--. The Coordinates of the Project site are as follows: "
                                    + result.GpsCoordinates + ". The Site Acceptance Document can now be generated.";

                    Emailmessage.Name = employee.EmpName + " " + employee.EmpSurname;
                    _emailSender.SendEmail(Emailmessage);

                    
                }

                return StatusCode(200, "Success");


            }
            catch (Exception)
            {
                return StatusCode(500, "Database Failure");
            }

        }
    }
}
