/*
 * Manages compliance documents attached to projects: listing a project's documents, returning one
 * as a PDF, editing its details, and accepting new or replacement files. Files go under
 * Resources/ComplianceDocuments in the working directory, named by project id and document number,
 * and each record keeps the absolute path. Editing and uploading require the Administrator,
 * Director or Operations Manager role. Upload saves the record first and writes the file only
 * after a successful save. Re-upload rewrites an existing file without touching the database.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using EmailService;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ComplianceDocumentController : Controller
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        /// <summary>
        /// Upload queries this directly to read the highest existing document id.
        /// </summary>
        private readonly AppDBContext _appDbContext;
        private readonly IEmailSender _emailSender;

        public ComplianceDocumentController(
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
        /// Lists a project's documents at GET api/ComplianceDocument/GetDocs/{projectID}.
        /// </summary>
        [Route("GetDocs/{projectID}")]
        [HttpGet]
        public async Task<ActionResult<ComplianceDocumentViewModel[]>> Get(int projectID)
        {
            try
            {
                var results = await _repository.GetComplianceDocumentsAsync(projectID);
                return _mapper.Map<ComplianceDocumentViewModel[]>(results);

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        /// <summary>
        /// Reads the file at the record's stored path and returns it as application/pdf. No record
        /// gives 404, and a read failure gives 500.
        /// </summary>
        [HttpGet("{compID}")]
        public async Task<ActionResult<ComplianceDocument>> Getcomp(int compID)
        {
            try
            {
                var result = await _repository.GetComplianceDocumentAsync(compID);
                if (result == null) return NotFound();
                var location = result.ComplianceDocument1;
                byte[] b = System.IO.File.ReadAllBytes(location);
                return File(b, "application/pdf");

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        /// <summary>
        /// Edits a record's details while keeping its file. The stored path is copied into the
        /// model before mapping, so any path the client sent is replaced by the existing one.
        /// </summary>
        [HttpPut("{compID}")]
        [Authorize(Roles = "Administrator,Director,Operations Manager")]
        public async Task<ActionResult<string>> editComp(int compID, ComplianceDocumentViewModel model)
        {
            try
            {
                var existingComp = await _repository.GetComplianceDocumentAsync(compID);
                // Sets the id to the route value so the mapped entity keeps its own id.
                model.ComplianceDocumentId = compID;
                if (existingComp == null) return NotFound("Could not find skill");
                model.ComplianceDocument1 = existingComp.ComplianceDocument1;
                _mapper.Map(model, existingComp);
                if (await _repository.SaveChangesAsync())
                {
                    return Ok(new { Status = StatusCode(StatusCodes.Status201Created) });
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            // A save that returns false is also reported as a 500.
            return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
        }

        /// <summary>
        /// Reads the file together with the DocName and Description form fields. The file's name
        /// must be the project id.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("UploadComp")]
        [Authorize(Roles = "Administrator,Director,Operations Manager")]
        public async Task<ActionResult<string>> Upload()
        {
            try
            {
                int fileID = 0;
                string fileType = "";
                var file = Request.Form.Files[0];
                var DocName = Request.Form["DocName"];
                var Description = Request.Form["Description"];
                string folderName = Path.Combine("Resources", "ComplianceDocuments");
                string pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                var projectID = int.Parse(file.FileName);
                // Takes the document number as the highest existing id plus one, or 1 when the
                // table is empty. For example, a last id of 7 with project 12 gives the file name
                // 12_8.pdf.
                ComplianceDocument lastDocumentRecord = _appDbContext.ComplianceDocument.OrderByDescending(a => a.ComplianceDocumentId).FirstOrDefault();
                if (lastDocumentRecord == null)
                {
                    fileID = 1;
                }
                else fileID = lastDocumentRecord.ComplianceDocumentId + 1;
                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }
                var fileName = projectID.ToString() + "_" + fileID.ToString() + fileType;
                var compdoc = new ComplianceDocumentViewModel()
                {
                    Name = Convert.ToString(DocName),
                    DateUploaded = DateTime.Today,
                    ComplianceDocument1 = Path.Combine(pathToSave, fileName),
                    ComplianceDocumentDescription = Convert.ToString(Description),
                    ProjectId = projectID
                };
                // The row is saved before the file is written, so a failed save writes nothing to
                // disk.
                ComplianceDocument complianceDocument = _mapper.Map<ComplianceDocument>(compdoc);
                _repository.Add(complianceDocument);
                if (await _repository.SaveChangesAsync())
                {

                    // Only a non-empty file is written. An empty one returns 500 after its row has
                    // already been saved.
                    if (file.Length > 0)
                    {
                        var fullPath = Path.Combine(pathToSave, fileName);
                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            file.CopyTo(stream);
                        }
                        return Ok(new { Status = StatusCode(StatusCodes.Status201Created) });
                    }
                    return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
                }
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Replaces the file of an existing document whose id is sent as the file's name. The name
        /// is rebuilt from the record's project id and that id, the same pattern Upload uses.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("ReUploadComplianceDocument")]
        [Authorize(Roles = "Administrator,Director,Operations Manager")]
        public async Task<ActionResult<string>> ReUpload()
        {
            try
            {
                string fileType = "";
                var file = Request.Form.Files[0];
                string folderName = Path.Combine("Resources", "ComplianceDocuments");
                int id = int.Parse(file.FileName);
                string pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                // An unknown id yields null here, and the property access below then throws; the
                // catch reports that as a 500.
                ComplianceDocument existingDocument = await _repository.GetComplianceDocumentAsync(id);
                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }
                var fileName = existingDocument.ProjectId.ToString() + "_" + id.ToString() + fileType;

                if (file.Length > 0)
                {
                    var fullPath = Path.Combine(pathToSave, fileName);

                    // FileMode.Create overwrites the old file. The record is not updated, so
                    // DateUploaded keeps its earlier value.
                    using (var stream = new FileStream(fullPath, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }
                    return Ok(new { Status = StatusCode(StatusCodes.Status201Created) });
                }
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
    }
}
