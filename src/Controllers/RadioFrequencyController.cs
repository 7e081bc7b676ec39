/*
 * Serves and accepts radio frequency reports as PDF files kept on disk, with one database record
 * each. An upload names the file after the project id and a report number taken from the latest
 * record, saves the record, and then writes the file. Once both succeed, it sends every Quality
 * Control Officer a WhatsApp message through Twilio and an email through the injected sender.
 * Errors from any step become a 500 "Database Failure" response.
 */
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.UserSecrets;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Cors;
using AutoMapper;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.AspNetCore.Authorization;
using Microsoft.IdentityModel.Tokens;
using System.Security.Claims;
using EmailService;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authentication;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class RadioFrequencyController : Controller
    {
        private readonly IRepository _repository;

        private readonly IMapper _mapper;
        /// <summary>
        /// The context is queried directly only to find the newest report record when numbering a
        /// new file.
        /// </summary>
        private readonly AppDBContext _appDbContext;
        private readonly IEmailSender _emailSender;

        public RadioFrequencyController(IRepository repository, IMapper mapper, AppDBContext appDbContext,
            IEmailSender emailSender)
        {
            _repository = repository;
            _mapper = mapper;
            _appDbContext = appDbContext;
            _emailSender = emailSender;
        }

        [HttpGet]
        public async Task<ActionResult<RadioFrequencyReportViewModel[]>> Get()
        {

            try
            {
                var results = await _repository.GetAllRadioFrequencyReportsAsync();
                return _mapper.Map<RadioFrequencyReportViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Reads the report's stored path and streams the bytes as a PDF. If the file is missing
        /// from disk, the read throws and the caller gets 500.
        /// </summary>
        [HttpGet("{RadioFrequencyID}")]
        public async Task<ActionResult<RadioFrequencyReportViewModel>> Get(int RadioFrequencyID)
        {
            try
            {
                var result = await _repository.GetRadioFrequencyReportAsync(RadioFrequencyID);

                if (result == null) return NotFound();

                string location = result.RadioFrequencyReport1;
                byte[] b = System.IO.File.ReadAllBytes(location);


                return File(b, "application/pdf");
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

           
        }


        /// <summary>
        /// Takes the first uploaded form file, whose file name must be the bare project id. The
        /// upload is limited to the listed roles and has no request size limit.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("UploadRF")]
        [Authorize(Roles = "Administrator,Director,Operations Manager")]
        public async Task<ActionResult<string>> Upload()
        {
            try
            {
                int fileID = 0;
                string fileType = "";
                // With no file in the form, indexing throws and the catch answers 500.
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "RFreports");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                // A file name of "17" gives project 17; a name like "17.pdf" fails to parse and
                // ends in 500.
                var projectID = int.Parse(file.FileName);

                var lastReportRecord = _appDbContext.RadioFrequencyReport
                    .OrderByDescending(a => a.RadioFrequencyReportId)
                    .FirstOrDefault();

                // With no reports stored the number starts at 1; otherwise it is one past the
                // highest id, so a latest id of 41 gives 42.
                if (lastReportRecord == null)
                {
                    fileID = 1;
                }
                else
                    fileID = lastReportRecord.RadioFrequencyReportId + 1; // gets file nr for new file as reference in db (e.i. RF Report 1..)





                // Any other content type leaves the name without an extension.
                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf"; // sets file extention string as new file type (e.i. .jpg, .png)
                }

                // For project 17 and number 42 this gives "17_42.pdf", and the record stores the
                // absolute path under Resources/RFreports in the current directory.
                var reportName = projectID.ToString() + "_" + fileID.ToString() + fileType; // sets new file name

                var report = new RadioFrequencyReportViewModel()
                {
                    Name = reportName, 
                    DateUploaded = DateTime.Today,
                    RadioFrequencyReport1 = Path.Combine(pathToSave, reportName),
                    ProjectId = projectID
                };

                // The record is only staged here and is written by the save below.
                var rfReport = _mapper.Map<RadioFrequencyReport>(report);
                _repository.Add(rfReport);

              

                var results = await _repository.GetProjectDetailsAsync(report.ProjectId);

                // The record is saved before the file is written, so a failed save leaves no file
                // on disk.
                if (await _repository.SaveChangesAsync())
                {
                        // An empty file keeps the saved record but writes nothing and answers 500.
                        if (file.Length > 0)
                        {
                            var fileName = report.Name;

                            var fullPath = Path.Combine(pathToSave, fileName);

                            // FileMode.Create replaces any existing file with the same name.
                            using (var stream = new FileStream(fullPath, FileMode.Create))
                            {
                                file.CopyTo(stream);
                            }


                            var result = await _repository.GetProjectDetailsAsync(projectID);

                            // This happens after the record and file are already stored.
                            if (result == null) return NotFound();

                            // Find your Account Sid and Token at twilio.com/console
                            string accountSid = "YOUR_TWILIO_ACCOUNT_SID";
                            string authToken = "YOUR_TWILIO_AUTH_TOKEN";


                            // Sets the account for the static Twilio client that
                            // MessageResource.Create uses below.
                            TwilioClient.Init(accountSid, authToken);


                            // Each employee in the returned list gets one WhatsApp message and one
                            // email, in that order.
                            foreach (Employee employee in await _repository.GetAllEmployeeEmailDetails("Quality Control Officer"))
                            {


                                string number = employee.PhoneNumber;
                                // Drops the first character and keeps the next nine, so
                                // "0123456789" gives "123456789". A number shorter than ten
                                // characters throws, and messages already sent to earlier
                                // employees stay sent.
                                string GetNumberString = number.Substring(1, 9);

                                var messageOptions = new CreateMessageOptions(
                                    new PhoneNumber("whatsapp:+27" + GetNumberString));

                                string siteVisitMessage = "The Radio Frequency Report for " + result.ProjectName  +" has been Uplaoded, the claim for the intitial Invoice can commence." + result.GpsCoordinates + ".";

                                messageOptions.From = new PhoneNumber("whatsapp:+14155238886");
                                messageOptions.Body = siteVisitMessage;

                                // Sends synchronously and returns the created message, whose body
                                // is written to the console.
                                var message = MessageResource.Create(messageOptions);
                                Console.WriteLine(message.Body);



                                //Email Message 
                                var Emailmessage =
                                    new Message(new string[] {employee.EmpEmailAddress}
                                        , "RF Uploaded for " + result.ProjectName + "--",
                                        "This is the content from our email", "test Name");

                                // Content and Name are set after construction, carrying the
                                // project name, the GPS coordinates and the employee's full name.
                                Emailmessage.Content =
                                    "The Radio Frequency Report for " + result.ProjectName +
                                    " has been Uplaoded, the claim for the intitial Invoice can commence. GPS coordinates: " + result.GpsCoordinates +
                                    " .";
                                Emailmessage.Name = employee.EmpName + " " + employee.EmpSurname;
                                _emailSender.SendEmail(Emailmessage);

                            }



                            // The HTTP status is 200; the 201 status result is only serialized
                            // inside the body object.
                            return Ok(new {Ok = StatusCode(StatusCodes.Status201Created)});
                        }


                        // Reached when the uploaded file is empty.
                        return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
                }


                // Reached when saving reports no change.
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }


        /// <summary>
        /// Follows the same steps as Upload, except that the file number reuses the latest report
        /// id instead of incrementing it.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("ReUploadRadioF")]
        [Authorize(Roles = "Administrator,Director,Operations Manager")]
        public async Task<ActionResult<string>> ReUpload()
        {
            try
            {
                int fileID = 0;
                string fileType = "";
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "RFreports");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                var projectID = int.Parse(file.FileName);

                var lastReportRecord = _appDbContext.RadioFrequencyReport
                    .OrderByDescending(a => a.RadioFrequencyReportId)
                    .FirstOrDefault();

                // With a latest id of 42 and project 17, the name is "17_42.pdf", the same name
                // the latest report would have if it belonged to project 17.
                if (lastReportRecord == null)
                {
                    fileID = 1;
                }
                else
                    fileID = lastReportRecord.RadioFrequencyReportId; // reuses the file nr of the latest report in db
                
                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf"; // sets file extention string as new file type (e.i. .jpg, .png)
                }




                var reportName = projectID.ToString() + "_" + fileID.ToString() + fileType; // sets new file name

                var report = new RadioFrequencyReportViewModel()
                {
                    Name = reportName,
                    DateUploaded = DateTime.Today,
                    RadioFrequencyReport1 = Path.Combine(pathToSave, reportName),
                    ProjectId = projectID
                };

                var rfReport = _mapper.Map<RadioFrequencyReport>(report);
                // A new record is added rather than the existing one being updated, so the table
                // gains a row on every re-upload.
                _repository.Add(rfReport);



                var results = await _repository.GetProjectDetailsAsync(report.ProjectId);

                // As in Upload, the file is written only after the record saves.
                if (await _repository.SaveChangesAsync())
                {
                    if (file.Length > 0)
                    {
                        var fileName = report.Name;

                        var fullPath = Path.Combine(pathToSave, fileName);

                        // Overwrites any file already stored under this name.
                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            file.CopyTo(stream);
                        }


                        var result = await _repository.GetProjectDetailsAsync(projectID);

                        // The record and file stay stored even when this returns NotFound.
                        if (result == null) return NotFound();

                        // Find your Account Sid and Token at twilio.com/console
                        string accountSid = "YOUR_TWILIO_ACCOUNT_SID";
                        string authToken = "YOUR_TWILIO_AUTH_TOKEN";


                        TwilioClient.Init(accountSid, authToken);


                        foreach (Employee employee in await _repository.GetAllEmployeeEmailDetails("Quality Control Officer"))
                        {


                            string number = employee.PhoneNumber;
                            // Same rule as in Upload: skips one character and takes nine, and
                            // numbers under ten characters throw.
                            string GetNumberString = number.Substring(1, 9);

                            var messageOptions = new CreateMessageOptions(
                                new PhoneNumber("whatsapp:+27" + GetNumberString));

                            string siteVisitMessage = "The Radio Frequency Report for " + result.ProjectName + " has been Uplaoded, the claim for the intitial Invoice can commence." + result.GpsCoordinates + ".";

                            messageOptions.From = new PhoneNumber("whatsapp:+14155238886");
                            messageOptions.Body = siteVisitMessage;

                            var message = MessageResource.Create(messageOptions);
                            Console.WriteLine(message.Body);



                            //Email Message 
                            var Emailmessage =
                                new Message(new string[] { employee.EmpEmailAddress }
                                    , "RF Uploaded for " + result.ProjectName + "--",
                                    "This is the content from our email", "test Name");

                            Emailmessage.Content =
                                "The Radio Frequency Report for " + result.ProjectName +
                                " has been Uplaoded, the claim for the intitial Invoice can commence. GPS coordinates: " + result.GpsCoordinates +
                                " .";
                            Emailmessage.Name = employee.EmpName + " " + employee.EmpSurname;
                            _emailSender.SendEmail(Emailmessage);

                        }



                        // Answers 200, with the 201 status result only inside the body.
                        return Ok(new { Ok = StatusCode(StatusCodes.Status201Created) });
                    }


                    // Reached when the uploaded file is empty.
                    return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
                }

                // Reached when saving reports no change.
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
    }
}
