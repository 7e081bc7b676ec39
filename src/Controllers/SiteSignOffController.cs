/*
 * Stores and serves the signed-off PDF for a project. On upload, the client sends a file named
 * with the project id. The action builds a file name from the project, saves a SiteSignOff record
 * holding the absolute path, emails each employee returned for "Operations Manager", and writes
 * the file under Resources/SiteSignOff in the working directory. A re-upload rebuilds the same
 * name and overwrites the file without touching the database. The download action reads the path
 * back from the record and returns the bytes as application/pdf.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using AutoMapper;
using EmailService;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class SiteSignOffController : ControllerBase
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        private readonly AppDBContext _appDbContext;
        private readonly IEmailSender _emailSender;
        public SiteSignOffController(IRepository repository, IMapper mapper, AppDBContext appDbContext, IEmailSender emailSender)
        {
            _repository = repository;
            _mapper = mapper;
            _appDbContext = appDbContext;
            _emailSender = emailSender;
        }

        [HttpGet]
        public async Task<ActionResult<SiteSignOffDetailsViewModel[]>> Get()
        {
            try
            {
                // Returns every sign-off record as view models; none of the stored files are read.
                SiteSignOff[] results = await _repository.GetAllSiteSignOffsAsync();
                return _mapper.Map<SiteSignOffDetailsViewModel[]>(results);
            }
            catch (Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Returns the PDF itself despite the string type, because ActionResult&lt;T&gt; also
        /// accepts any ActionResult. No record gives 404. A record whose path no longer exists
        /// makes ReadAllBytes throw, which ends in the 500 below.
        /// </summary>
        [HttpGet("{projectId}")]
        public async Task<ActionResult<string>> Get(int projectId)
        {
            try
            {


                SiteSignOff result = await _repository.GetSiteSignOffAsync(projectId);
                if (result == null) return this.NotFound();

                // SiteSignOff1 holds the absolute path built at upload, so the file must still be
                // at that exact location.
                string location = result.SiteSignOff1;
                byte[] b = System.IO.File.ReadAllBytes(location);

                return File(b, "application/pdf");
            }
            catch (System.Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }



        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("uploadSiteSignOff")]
        public async Task<ActionResult<string>> Upload()
        {
            try
            {
                string fileType = "";

                // Only the first file of the multipart form is used. With no file, the indexing
                // throws and the catch answers 500.
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "SiteSignOff");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                // The upload's file name carries the project id. A file named "42" targets project
                // 42, while "42.pdf" fails to parse and ends in a 500.
                int projectID = int.Parse(file.FileName);

                // Only an application/pdf content type gets the .pdf extension; any other type is
                // saved with no extension.
                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }
                Project existingProject = await _repository.GetProjectDetailsAsync(projectID);
                // For project 42 this gives 42_, then the NameForFiles text, then
                // _Site_Sign_Off.pdf. ReUpload uses the same formula, so both actions land on one
                // file.
                string signOffName = projectID.ToString() + "_" + existingProject.NameForFiles() + "_Site_Sign_Off" + fileType;
                SiteSignOffViewModel report = new SiteSignOffViewModel()
                {
                    Name = signOffName,
                    ProjectId = projectID,
                    DateUploaded = DateTime.Today,
                    SiteSignOff1 = Path.Combine(pathToSave, signOffName)
                };

                // The record is added and saved before the file is written. An empty file
                // therefore still leaves a saved record, then gets 400.
                SiteSignOff siteSignOff = _mapper.Map<SiteSignOff>(report);
                _repository.Add(siteSignOff);
                var project = await _repository.GetProjectDetailsAsync(report.ProjectId.Value);

                if (await _repository.SaveChangesAsync())
                {
                    if (file.Length > 0)
                    {
                        // Emails go out before the file is written. Each recipient gets a separate
                        // message addressed by name.
                        var employees = await _repository.GetAllEmployeeEmailDetails("Operations Manager");
                        foreach (var empEmail in employees)
                        {
                            var Emailmessage = new Message(new string[] { empEmail.EmpEmailAddress }, "Site Sign Off Uploaded for " + project.ProjectName, "This is the content from our email.", "Alex Example");
                            Emailmessage.Content = "The Site Sign Off for " + project.ProjectName + " has been Uplaoded. The Project for " + project.Client.ClientName + " has now been fully completed and all claims have been processed. Please confirm on the site that the Project has been fully completed.";
                            Emailmessage.Name = empEmail.EmpName + " " + empEmail.EmpSurname;
                            _emailSender.SendEmail(Emailmessage);
                        }

                        string fileName = report.Name;

                        string fullPath = Path.Combine(pathToSave, fileName);
                        string dbPath = Path.Combine(folderName, fileName);

                        // FileMode.Create replaces any file already at this path.
                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            file.CopyTo(stream);
                        }

                        // Returns the path relative to the working directory, while the record
                        // keeps the absolute one.
                        return dbPath;
                    }
                    else
                    {
                        return BadRequest();
                    }
                }
                // Reached when SaveChangesAsync reports false; nothing is written to disk.
                return BadRequest();
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Internal server error");
            }
        }

        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("ReUploadSiteSignOff")]
        public async Task<ActionResult<string>> ReUpload()
        {
            try
            {
                string fileType = "";

                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "SiteSignOff");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                // Same file-name and project-id rules as Upload.
                int projectID = int.Parse(file.FileName);

                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }
                Project existingProject = await _repository.GetProjectDetailsAsync(projectID);
                string signOffName = projectID.ToString() + "_" + existingProject.NameForFiles() + "_Site_Sign_Off" + fileType;
                SiteSignOffViewModel report = new SiteSignOffViewModel()
                {
                    Name = signOffName,
                    ProjectId = projectID,
                    DateUploaded = DateTime.Today,
                    SiteSignOff1 = Path.Combine(pathToSave, signOffName)
                };
                // No record is added or changed here. Get keeps finding the overwritten file only
                // while this computed name still matches the path stored at first upload.
                var project = await _repository.GetProjectDetailsAsync(report.ProjectId.Value);
                SiteSignOff ToBeUpdated = await _repository.GetSiteSignOffAsync(report.ProjectId.Value);
                if (file.Length > 0)
                {
                    var employees = await _repository.GetAllEmployeeEmailDetails("Operations Manager");
                    foreach (var empEmail in employees)
                    {
                        var Emailmessage = new Message(new string[] { empEmail.EmpEmailAddress }, "Site Sign Off Uploaded for " + project.ProjectName, "This is the content from our email.", "Alex Example");
                        Emailmessage.Content = "A new Site Sign Off for " + project.ProjectName + " has been Uplaoded. The Project for " + project.Client.ClientName + " has now been fully completed and all claims have been processed. Please confirm on the site that the Project has been fully completed.";
                        Emailmessage.Name = empEmail.EmpName + " " + empEmail.EmpSurname;
                        _emailSender.SendEmail(Emailmessage);
                    }

                    string fileName = report.Name;

                    string fullPath = Path.Combine(pathToSave, fileName);

                    // Overwrites the earlier upload in place when the name is unchanged.
                    using (var stream = new FileStream(fullPath, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }

                    // Unlike Upload, success returns the text "Success" rather than a path.
                    return StatusCode(200, "Success");
                }
                else
                {
                    return BadRequest();
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Internal server error");
            }
        }






    }
}
