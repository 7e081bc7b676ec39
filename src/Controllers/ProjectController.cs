/*
 * Exposes project records over HTTP: listing, reading, creating, updating and deleting them, plus
 * survey attendees, survey photos or drawings, and a WhatsApp and email notice sent once a
 * technical site survey is in. Reads, updates and deletes go through the injected repository, and
 * AutoMapper converts between entities and view models in both directions. Project creation runs a
 * stored procedure through the EF context instead. Upload stores a drawing's absolute file path in
 * a TssPhoto row, and GetPhoto later reads the file back from that stored path. Each action
 * catches every exception and turns it into a 500 response.
 */
using AutoMapper;
using EmailService;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;


namespace WelteLin.Controllers
{
    /// <summary>
    /// The [controller] token becomes "Project", so every route below starts with api/Project.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class ProjectController : Controller
    {
        /// <summary>
        /// Used directly only where the repository is not: the stored procedure call and the
        /// TssPhoto lookup in Upload.
        /// </summary>
        private readonly AppDBContext _appDbContext;
        private readonly IMapper _mapper;
        /// <summary>
        /// Repository that does the project and attendee lookups and the Add, Delete and
        /// SaveChangesAsync calls used by the write actions.
        /// </summary>
        private readonly IRepository _repository;
        /// <summary>
        /// Sends the survey notification email built in Getnotif.
        /// </summary>
        private readonly IEmailSender _emailSender;



        /// <summary>
        /// All four dependencies come from dependency injection and are kept for the lifetime of
        /// the request's controller instance.
        /// </summary>
        public ProjectController(AppDBContext appDbContext, IMapper mapper, IRepository repository, IEmailSender emailSender)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
            _emailSender = emailSender;
        }

        //Notifying the managers that the technical site survey has been submitted
        [HttpGet("SendNotification/{ProjectID}")]
        [Authorize(Roles = "Administrator,Director,Operations Manager")]
        public async Task<ActionResult<string>> Getnotif(int ProjectID)
        {
            try
            {
                // The project is loaded first so that an unknown ID returns 404 before any message
                // is sent.
                var result = await _repository.GetProjectDetailsAsync(ProjectID);

                if (result == null) return NotFound();

                // These credentials feed TwilioClient.Init, which sets up the static client that
                // MessageResource.Create uses further down.
                string accountSid = "YOUR_TWILIO_ACCOUNT_SID";
                string authToken = "YOUR_TWILIO_AUTH_TOKEN";
                TwilioClient.Init(accountSid, authToken);

                // Each role's employees are fetched and notified in turn, in the order of this
                // array.
                string[] roles = { "Operations Manager", "Director", "Financial Officer" };

                foreach (var role in roles)
                {
                    foreach (var employee in await _repository.GetAllEmployeeEmailDetails(role))
                    {
                        var number = employee.PhoneNumber;
                        // Drops the first character and keeps the next nine; for "0123456789" this
                        // gives "123456789", sent to "whatsapp:+27123456789". A number shorter
                        // than ten characters makes Substring throw, which ends the whole loop in
                        // the 500 response.
                        var GetNumberString = number.Substring(1, 9);
                        // The same text is used as the WhatsApp body and, below, as the email
                        // content.
                        var siteVisitMessage = "The Technical Site Survey for  --" + result.ProjectName + "--.has been submitted. The Coordinates of the Project site are as follows: " + result.GpsCoordinates + ".";

                        var messageOptions = new CreateMessageOptions(new PhoneNumber("whatsapp:+27" + GetNumberString));
                        // Every message goes out from this one fixed WhatsApp sender.
                        messageOptions.From = new PhoneNumber("whatsapp:+14155238886");
                        messageOptions.Body = siteVisitMessage;

                        // Sends the message synchronously, one request per employee; anything
                        // already sent stays sent if a later iteration throws.
                        var message = MessageResource.Create(messageOptions);
                        Console.WriteLine(message.Body);

                        // Content and Name are set again just below, to the survey text and the
                        // employee's full name.
                        var emailMessage = new Message(new string[] { employee.EmpEmailAddress }, "Tecnical Site Survey Submitted for" + result.ProjectName + "--", "This is the content from our email.", "test Name");
                        emailMessage.Content = siteVisitMessage;
                        emailMessage.Name = employee.EmpName + " " + employee.EmpSurname;
                        _emailSender.SendEmail(emailMessage);
                    }
                }

                return StatusCode(StatusCodes.Status200OK, "Success");
            }
            catch (Exception)
            {
                // Any failure ends here with the same text, whether it came from the database,
                // from messaging or from email.
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet]
        public async Task<ActionResult<ProjectViewModel[]>> Get()
        {
            try
            {
                // Maps the whole set to an array of view models; an empty result gives an empty
                // array.
                var results = await _repository.GetAllProjectsAsync();
                return _mapper.Map<ProjectViewModel[]>(results);
            }
            catch (Exception e)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure" + e.Message);
            }
        }
        


        //Read from database To check if a project with a particular ID exists 
        [HttpGet("{ProjectID}")]
        public async Task<ActionResult<ProjectViewModel>> get(int ProjectID)
        {
            try
            {
                // Used here, in Getnotif, Put and Delete; a null result is the single not-found
                // signal each of them checks.
                var result = await _repository.GetProjectDetailsAsync(ProjectID);

                if (result == null) return NotFound();

                return _mapper.Map<ProjectViewModel>(result);
            }
            catch (Exception e)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure" + e.Message);
            }
        }

        [HttpGet]
        [Route("GetAttendees/{ProjectID}")]
        public async Task<ActionResult<TssAttendeeViewModel>> getAttendees(int ProjectID)
        {
            try
            {
                // Only one attendee record is mapped and returned for the project.
                var result = await _repository.GetProjectAttendees(ProjectID);

                if (result == null) return NotFound();

                return _mapper.Map<TssAttendeeViewModel>(result);
            }
            catch (Exception e)
            {
                return StatusCode(500, "Database Failure" + e.Message);
            }
        }

        [HttpGet("GetPhoto/{ProjectID}")]
        public async Task<ActionResult<byte[]>> Get(int ProjectID)
        {
            try
            {
                // Looks up a photo record for the project; TssPhoto1 holds the absolute path that
                // Upload wrote.
                var result = await _repository.GetProjectPhoto(ProjectID);
                if (result == null) return NotFound();
                var location = result.TssPhoto1;
                // The whole file is read into memory; a missing or unreadable file throws and
                // gives the 500 response.
                byte[] b = System.IO.File.ReadAllBytes(location);
                // The type is chosen by file extension only: ".pdf" gives application/pdf, and
                // anything else is served as image/png.
                return File(b, location.EndsWith(".pdf") ? "application/pdf" : "image/png");


            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        [HttpPost]
        public async Task<ActionResult<IEnumerable<Project>>> CreateProject(Project input)
        {
            // FromSqlInterpolated turns each interpolated value into a database parameter. The
            // procedure must return columns that map to Project, because its result set is
            // materialised as Project entities.
            try
            {
                //Calling the stored procedure
                FormattableString SQLString = $@"exec createProject
                    @Client_ID = {input.ClientId}
                    ,@Project_Status_ID = {input.ProjectStatusId}
                    ,@Site_Type_ID = {input.SiteTypeId}
                    ,@Project_Name = {input.ProjectName}
                    ,@Date_Started = {input.DateStarted}
                    ,@Date_Updated = {input.DateUpdated}
                    ,@Site_Location = {input.SiteLocation}
                    ,@Region = {input.Region}
                    ,@Construction_start_date = {input.ConstructionStartDate}
                    ,@Site_Address = {input.SiteAddress}
                    ,@Area = {input.Area}
                    ,@Type_of_installation = {input.TypeOfInstallation}
                    ,@Site_contact_person_Name = {input.SiteContactPersonName}
                    ,@Site_Contact_Person_Number = {input.SiteContactPersonNumber}
                    ,@Site_Size = {input.SiteSize}
                    ,@Size_of_equipment_housing = {input.SizeOfEquipmentHousing}
                    ,@Fencing = {input.Fencing}
                    ,@Covering = {input.Covering}
                    ,@Breaker_Size = {input.BreakerSize}
                    ,@Signs_installed = {input.SignsInstalled}
                    ,@Manhole_installed = {input.ManholeInstalled}
                    ,@Design_Load  = {input.DesignLoad}
                    ,@Equipment_Housing = {input.EquipmentHousing}
                    ,@Cooling_System_Document = {input.CoolingSystemDocument}
                    ,@Item_Code = {input.ItemCode}
                    ,@Serial_Number = {input.SerialNumber}
                    ,@Air_Conditioner_Description = {input.AirConditionerDescription}
                    ,@Air_Conditioner_Size = {input.AirConditionerSize}
                    ,@TSS_Survey_Date = {input.TssSurveyDate}
                    ,@Site_Name = {input.SiteName}
                    ,@BS_Number = {input.BsNumber}
                    ,@Site_Description = {input.SiteDescription}
                    ,@GPS_Coordinates = {input.GpsCoordinates}
                    ,@Distance = {input.Distance}
                    ,@Time_Driving = {input.TimeDriving}
                    ,@Drawings_available = {input.DrawingsAvailable}
                    ,@LLA_obtained = {input.LlaObtained}
                    ,@CCA = {input.Cca}
                    ,@EIA = {input.Eia}
                    ,@BPA_obtained = {input.BpaObtained}
                    ,@Landlord_Details = {input.LandlordDetails}
                    ,@Site_Special_Cond = {input.SiteSpecialCond}
                    ,@Container_Type = {input.ContainerType}
                    ,@Container_Size = {input.ContainerSize}
                    ,@Container_Size_type = {input.ContainerSizeType}
                    ,@Container_Special_Cond = {input.ContainerSpecialCond}
                    ,@Container_Paint = {input.ContainerPaint}
                    ,@Load_support = {input.LoadSupport}
                    ,@Brick_Cladding = {input.BrickCladding}
                    ,@Rock_finish = {input.RockFinish}
                    ,@Door_Direction = {input.DoorDirection}
                    ,@Container_notes = {input.ContainerNotes}
                    ,@apron = {input.Apron}
                    ,@CC_site = {input.CcSite}
                    ,@Site_prep_requirements = {input.SitePrepRequirements}
                    ,@Mast_Type = {input.MastType}
                    ,@Mast_height = {input.MastHeight}
                    ,@Navigation_light = {input.NavigationLight}
                    ,@Fall_arreast = {input.FallArreast}
                    ,@Mast_Paint = {input.MastPaint}
                    ,@Environmental_Adaptation = {input.EnvironmentalAdaptation}
                    ,@Mast_notes = {input.MastNotes}
                    ,@RF_Cable_Tray = {input.RfCableTray}
                    ,@Cable_Tray_Type = {input.CableTrayType}
                    ,@Cable_Tray_Length = {input.CableTrayLength}
                    ,@Bends = {input.Bends}
                    ,@Bends_Qty = {input.BendsQty}
                    ,@Support_Pole = {input.SupportPole}
                    ,@Support_Pole_Qty = {input.SupportPoleQty}
                    ,@Mounting_Type = {input.MountingType}
                    ,@Tray_Covers = {input.TrayCovers}
                    ,@Tray_Covers_Qty = {input.TrayCoversQty}
                    ,@Cable_Tray_Painted = {input.CableTrayPainted}
                    ,@RF_sleeves = {input.RfSleeves}
                    ,@RF_sleeve_Length = {input.RfSleeveLength}
                    ,@RF_sleeve_Size = {input.RfSleeveSize}
                    ,@AC_Supply = {input.AcSupply}
                    ,@Power_Available = {input.PowerAvailable}
                    ,@Power_Required = {input.PowerRequired}
                    ,@Generator_Required = {input.GeneratorRequired}
                    ,@Cable_Size = {input.CableSize}
                    ,@Cable_Length = {input.CableLength}
                    ,@In_Site_Cable_Route = {input.InSiteCableRoute}
                    ,@In_Site_Cable_Route_Type = {input.InSiteCableRouteType}
                    ,@In_Site_Cable_Route_length = {input.InSiteCableRouteLength}
                    ,@Consumption_Meter_Required = {input.ConsumptionMeterRequired}
                    ,@Site_Light_Required = {input.SiteLightRequired}
                    ,@Site_Light_Position = {input.SiteLightPosition}
                    ,@Earthing_Installation = {input.EarthingInstallation}
                    ,@Earthing_notes = {input.EarthingNotes}
                    ,@Fence_Details = {input.FenceDetails}
                    ,@Fence_Type = {input.FenceType}
                    ,@Fence_Dimensions = {input.FenceDimensions}
                    ,@Fence_Surface_Finish = {input.FenceSurfaceFinish}
                    ,@Fence_Additional_Extras = {input.FenceAdditionalExtras}
                    ,@Gate_Type = {input.GateType}
                    ,@Gate_opening_direction = {input.GateOpeningDirection}
                    ,@Gate_Dimensions = {input.GateDimensions}
                    ,@Locks_Required = {input.LocksRequired}
                    ,@Lock_Type = {input.LockType}
                    ,@Shackle_Length = {input.ShackleLength}
                    ,@Lock_Chain_Required = {input.LockChainRequired}
                    ,@Site_Security_Notes = {input.SiteSecurityNotes}
                    ,@Clear_Road = {input.ClearRoad}
                    ,@Access_Road = {input.AccessRoad}
                    ,@Road_Suitability = {input.RoadSuitability}
                    ,@Site_Access_Notes = {input.SiteAccessNotes}
                    ,@HAZ_10_ID_Sign = {input.Haz10IdSign}
                    ,@HAZ_29_Blue_EMS = {input.Haz29BlueEms}
                    ,@HAZ_Yellow_EMS = {input.HazYellowEms}
                    ,@Site_Signage_other = {input.SiteSignageOther}
                    ,@Site_Signage_Notes = {input.SiteSignageNotes}
                    ,@Risk_Identified = {input.RiskIdentified}";

                //Executing the stored procedure

                List<Project> projects = await _appDbContext.Project.FromSqlInterpolated(SQLString).ToListAsync();

                // Returns whatever rows the procedure produced, possibly none.
                return new ActionResult<IEnumerable<Project>>(projects);

            }
            catch (Exception e)
            {
                // The exception message is sent back as the response body.
                return StatusCode(StatusCodes.Status500InternalServerError, e.Message);
            }

        }

        //Posting a TSS drawing to the databse.
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("UploadTSS")]
        public async Task<ActionResult<string>> Upload()
        {
            try
            {
                // photoID only goes into the file name; the view model below sets just ProjectId
                // and TssPhoto1.
                int photoID = 0;
                string fileType = "";
                // Only the first uploaded file is handled; with no files, this index throws and
                // the 500 response is returned.
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "Images", "TSSdrawings");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                // The client must name the file with the project ID, such as "12"; a name that is
                // not an integer makes int.Parse throw.
                var projectID = int.Parse(file.FileName);

                //Get the last record of the TssTable
                var lastPhotoRecord = _appDbContext.TssPhoto.OrderByDescending(a => a.TssPhotoId).FirstOrDefault();

                //Create the photo ID used in save.
                if (lastPhotoRecord == null) { photoID = 1; }
                else photoID = lastPhotoRecord.TssPhotoId + 1;

                //Set the file type.
                if (file.ContentType == "application/pdf")
                {
                    // The extension follows the declared content type only, so any non-PDF upload
                    // is stored with ".png".
                    fileType = ".pdf";
                }
                else { fileType = ".png"; }


                // For project 12, photo 8 and a PDF, the name is "12_8.pdf".
                string photoName = projectID.ToString() + "_" + photoID.ToString() + fileType;

                //Create a record of the new photo.
                TSSphotoViewModel tss = new TSSphotoViewModel()
                {
                    ProjectId = projectID,
                    TssPhoto1 = Path.Combine(pathToSave, photoName),

                };
                // Maps the view model to the TssPhoto entity that is saved below.
                var tssPhoto = _mapper.Map<TssPhoto>(tss);
                // This check comes before Add, so an empty upload leaves no database record.
                if (file.Length == 0)
                {
                    return BadRequest();
                }
                // The row is saved before the file is written, so the stored path exists in the
                // database first.
                _repository.Add(tssPhoto);

                //Save the newly created record.
                if (await _repository.SaveChangesAsync())
                {

                    if (file.Length > 0)
                    {
                        // TssPhoto1 is already absolute, so Path.Combine returns it unchanged;
                        // fullPath and dbPath both equal the stored path.
                        var fileName = tssPhoto.TssPhoto1;
                        var fullPath = Path.Combine(pathToSave, fileName);
                        var dbPath = Path.Combine(folderName, fileName);

                        // FileMode.Create overwrites any file that already has this name.
                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            file.CopyTo(stream);
                        }



                        // Returns the stored path as the response body.
                        return dbPath;

                    }
                    else
                    {
                        return BadRequest();
                    }
                }
                else
                {
                    // Reached when SaveChangesAsync reports false; no file is written.
                    return BadRequest();
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Internal server error");
            }
        }

        [HttpPost]
        [Route("CreateAttendee")]
        public async Task<ActionResult<string>> Post(TssAttendeeViewModel model)
        {
            try
            {
                // The incoming view model is mapped to a new TssAttendee entity, which is then
                // added and saved.
                var tssattendee = _mapper.Map<TssAttendee>(model);

                _repository.Add(tssattendee);

                if (await _repository.SaveChangesAsync())
                {
                    // The quotes inside the string make the body read as a JSON string literal.
                    return "\" Success \"";
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");

            }

            // Reached only when SaveChangesAsync reports false.
            return BadRequest();
        }

        //Updating a project in the database
        [HttpPut("{ProjectId}")]
        public async Task<ActionResult<ProjectViewModel>> Put(int ProjectID, ProjectViewModel model)
        {
            try
            {
                // The route template names the value ProjectId, and it still binds to ProjectID
                // because parameter binding ignores case.
                var existingProject = await _repository.GetProjectDetailsAsync(ProjectID);
                // The ID from the route overwrites any ID in the body, so the body cannot point
                // the update at another project.
                model.ProjectId = ProjectID;
                if (existingProject == null) return NotFound("Could not find skill");

                // Copies the view model's values onto the loaded entity instead of creating a new
                // one, so the save below updates that row.
                _mapper.Map(model, existingProject);
                if (await _repository.SaveChangesAsync())
                {
                    // Maps the updated entity back to a view model as the response.
                    return _mapper.Map<ProjectViewModel>(existingProject);
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database failure");
            }

            // Reached when SaveChangesAsync reports false, for example when the mapping changed
            // nothing.
            return BadRequest();
        }


        [HttpDelete("{ProjectID}")]
        public async Task<IActionResult> Delete(int ProjectID)
        {
            try
            {
                var existingProject = await _repository.GetProjectDetailsAsync(ProjectID);

                if (existingProject == null)
                {
                    return NotFound();
                }

                // Removes the loaded project; the removal only reaches the database through the
                // save below.
                _repository.Delete(existingProject);

                if (await _repository.SaveChangesAsync())
                {
                    return Ok();
                }

            }
            catch (Exception e)
            {
                // e is never null inside the catch, so the full exception text, stack trace
                // included, is appended to the body.
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure" + e?.ToString());

            }

            // Reached when the save reports false; the project stays in place.
            return BadRequest();
        }
    }
}
