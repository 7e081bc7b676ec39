/*
 * Stores and serves commission report PDFs for projects, and emails each operations manager when a
 * report arrives. An upload takes the project id from the uploaded file's name. It builds the
 * stored name from that id, the project's NameForFiles() result and a fixed suffix, and writes the
 * file under Resources/CommissionReport in the working directory. A first upload also records a
 * CommissionDocument row through the repository before the file is written. A re-upload only sends
 * mail and rewrites the file. Reading a report looks up the stored absolute path by project id and
 * returns the file's bytes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using AutoMapper;
using EmailService;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class CommissionReportController : ControllerBase
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        private readonly AppDBContext _appDbContext;
        private readonly IEmailSender _emailSender;

        public CommissionReportController(
            IRepository repository,
            IMapper mapper,
            AppDBContext appDbContext,
            IEmailSender emailSender)
        {
            _repository = repository;
            _mapper = mapper;
            _appDbContext = appDbContext;
            _emailSender = emailSender;
        }

        /// <summary>
        /// Returns all commission document records, mapped to detail view models.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<CommissionReportDetailsViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllCommissionDocumentAsync();
                return _mapper.Map<CommissionReportDetailsViewModel[]>(results);

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        /// <summary>
        /// Looks up the report for a project and returns its file as application/pdf.
        /// CommissionDocument1 holds the absolute path written at upload. A missing record gives
        /// 404, and a file that cannot be read ends in the catch as a 500.
        /// </summary>
        [HttpGet("{projectId}")]
        public async Task<ActionResult<string>> Get(int projectId)
        {
            try
            {
                var result = await _repository.GetCommissionDocumentAsync(projectId);
                if (result == null) return NotFound();
                var location = result.CommissionDocument1;
                byte[] b = System.IO.File.ReadAllBytes(location);
                return File(b, "application/pdf");

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        /// <summary>
        /// Expects a multipart form whose first file is named by the project id, for example a file
        /// named "42" sent as application/pdf.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("uploadCommissionReport")]
        public async Task<ActionResult<string>> Upload()
        {
            try
            {
                string fileType = "";
                var file = Request.Form.Files[0];
                string folderName = Path.Combine("Resources", "CommissionReport");
                string pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                // int.Parse throws on a name that is not a number, and the catch turns that into a
                // 500.
                var projectID = int.Parse(file.FileName);
                // Any other content type leaves the extension empty, so the file is saved without
                // one.
                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }
                Project existingProject = await _repository.GetProjectDetailsAsync(projectID);
                // For project 42 this gives "42_" + NameForFiles() + "_Commission_Report.pdf". The
                // same name is used for the row's path and for the file on disk.
                string name = projectID.ToString()
                               + "_"
                               + existingProject.NameForFiles()
                               + "_Commission_Report"
                               + fileType;
                CommissionReportViewModel report = new CommissionReportViewModel()
                {
                    Name = name,
                    ProjectId = projectID,
                    DateUploaded = DateTime.Today,
                    CommissionDocument1 = Path.Combine(pathToSave, name)
                };
                CommissionDocument commissionDocument = _mapper.Map<CommissionDocument>(report);
                // An empty file is rejected before anything is staged, so no row is added for it.
                if (file.Length == 0)
                {
                    return BadRequest();
                }
                _repository.Add(commissionDocument);
                Project ProjectDetail = await _repository.GetProjectDetailsAsync((int)report.ProjectId);

                // Managers are mailed and the file is written only after the row is saved. A false
                // save returns 400.
                if (await _repository.SaveChangesAsync())
                {

                    if (file.Length > 0)
                    {
                        // Each employee returned for the "Operations Manager" role gets a separate
                        // message addressed only to them. Its Content and Name are set after
                        // construction to the project-specific text and the employee's full name.
                        var forManagers = await _repository.GetAllEmployeeEmailDetails("Operations Manager");
                        foreach (Employee empEmail in forManagers)
                        {


                            var message = new Message(new string[] { empEmail.EmpEmailAddress }, "Commission Report Uploaded for " + ProjectDetail.ProjectName, "This is the content from our email.", "Site Team");
                            message.Content = "The Commission Report for " + ProjectDetail.ProjectName + " has been Uplaoded. The Project for " + ProjectDetail.Client.ClientName + " has now been fully completed and all claims have been processed. Please confirm on the site that the Project has been fully completed.";
                            message.Name = empEmail.EmpName + " " + empEmail.EmpSurname;
                            _emailSender.SendEmail(message);
                        }
                        var fileName = report.Name;

                        var fullPath = Path.Combine(pathToSave, fileName);
                        var dbPath = Path.Combine(folderName, fileName);
                        // FileMode.Create replaces any file already at this path.
                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            file.CopyTo(stream);
                        }
                        // Returns the path relative to the working directory (Resources,
                        // CommissionReport and the name joined), not the absolute path stored in
                        // the row.
                        return dbPath;
                    }
                    return BadRequest();
                }
                return BadRequest();
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError,
                    "Internal server error");
            }
        }

        /// <summary>
        /// Replaces the report file for a project. The name is rebuilt exactly as in Upload, so the
        /// new bytes overwrite the old file and the stored path still points at it. No row is added
        /// or changed, and nothing is saved.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("ReUploadCommissionReport")]
        public async Task<ActionResult<string>> ReUpload()
        {
            try
            {
                string fileType = "";
                var file = Request.Form.Files[0];
                string folderName = Path.Combine("Resources", "CommissionReport");
                string pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                var projectID = int.Parse(file.FileName);
                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }
                Project existingProject = await _repository.GetProjectDetailsAsync(projectID);
                string name = projectID.ToString()
                               + "_"
                               + existingProject.NameForFiles()
                               + "_Commission_Report"
                               + fileType;
                CommissionReportViewModel report = new CommissionReportViewModel()
                {
                    Name = name,
                    ProjectId = projectID,
                    DateUploaded = DateTime.Today,
                    CommissionDocument1 = Path.Combine(pathToSave, name)
                };
                Project ProjectDetail = await _repository.GetProjectDetailsAsync((int)report.ProjectId);
                CommissionDocument ToBeUpdated = await _repository.GetCommissionDocumentAsync((int)report.ProjectId);
                // An empty file skips both the mail and the write, and returns 400.
                if (file.Length > 0)
                {
                    var forManagers = await _repository.GetAllEmployeeEmailDetails("Operations Manager");
                    foreach (Employee empEmail in forManagers)
                    {


                        var message = new Message(new string[] { empEmail.EmpEmailAddress }, "Commission Report Uploaded for " + ProjectDetail.ProjectName, "This is the content from our email.", "Site Team");
                        message.Content = "A new Commission Report for " + ProjectDetail.ProjectName + " has been Uplaoded. The Project for " + ProjectDetail.Client.ClientName + " has now been fully completed and all claims have been processed. Please confirm on the site that the Project has been fully completed.";
                        message.Name = empEmail.EmpName + " " + empEmail.EmpSurname;
                        _emailSender.SendEmail(message);
                    }
                    var fileName = report.Name;

                    var fullPath = Path.Combine(pathToSave, fileName);
                    using (var stream = new FileStream(fullPath, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }
                    // Success returns 200 with the text "Success", not a path.
                    return StatusCode(200, "Success");

                }
                return BadRequest();

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError,
                    "Internal server error");
            }
        }
    }
}
