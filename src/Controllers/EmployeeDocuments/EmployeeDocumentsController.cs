/*
 * Serves the HTTP API for employee compliance documents, keeping each document as a database
 * record whose stored path points at a file under Resources/EmployeeDocs in the working directory.
 * Record reads, inserts, updates and deletes go through _repository and are converted to and from
 * EmployeeComplianceDocViewModel by AutoMapper. A document is created in two calls: Post inserts
 * the record and returns its new id, then Upload takes that id and writes the first form file to
 * disk under a name built from the record's ids. GetDocument streams the file back as a PDF, and
 * every action turns any exception into a 500 response.
 */
using AutoMapper;
using EmailService;
using WelteLin.Models;
using WelteLin.ViewModels.EmployeeDoc;
using WelteLin.ViewModels.Quoting;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace WelteLin.Controllers.EmployeeDocuments
{
    /// <summary>
    /// Routes resolve under api/EmployeeDocuments; GetDocument and Delete share the bare
    /// {DocumentId} template and are told apart only by HTTP verb.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeDocumentsController : ControllerBase
    {
        /// <summary>
        /// Entity lookups, adds, deletes and saves go through this repository; the file actions
        /// also read and write disk directly.
        /// </summary>
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        private readonly AppDBContext _appDbContext;
        private readonly IEmailSender _emailSender;

        public EmployeeDocumentsController(IRepository repository, IMapper mapper, AppDBContext appDbContext, IEmailSender emailSender)
        {
            _repository = repository;
            _mapper = mapper;
            _appDbContext = appDbContext;
            _emailSender = emailSender;
        }

        /// <summary>
        /// Returns every compliance document record for one employee as view models, without any
        /// file contents.
        /// </summary>
        [HttpGet]
        [Route("GetEmployeeDocuments/{EmployeeId}")]

        public async Task<ActionResult<EmployeeComplianceDocViewModel[]>> Get(int EmployeeId)
        {
            try
            {
                var results = await _repository.GetAllEmployeesCompDocs(EmployeeId);
                return _mapper.Map<EmployeeComplianceDocViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        /// <summary>
        /// Returns the record's metadata only; GetDocument is the action that returns the file
        /// bytes for the same id.
        /// </summary>
        [HttpGet]
        [Route("GetDocument/{DocumentId}")]

        public async Task<ActionResult<EmployeeComplianceDocViewModel>> GetDoc(int DocumentId)
        {
            try
            {
                var results = await _repository.GetEmployeesCompDoc(DocumentId);
                return _mapper.Map<EmployeeComplianceDocViewModel>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Looks the record up first so that an unknown id gives 404 rather than a file error.
        /// </summary>
        [HttpGet("{DocumentId}")]
        public async Task<ActionResult<string>> GetDocument(int DocumentId)
        {
            try
            {
                var result = await _repository.GetEmployeesCompDoc(DocumentId);
                if (result == null) return NotFound();

                var folderName = Path.Combine("Resources", "EmployeeDocs");
                var pathToRead = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                // Only the file-name part of the stored path is kept and re-rooted under the
                // current working directory, so a stored path such as
                // C:\app\Resources\EmployeeDocs\7_3_Compliance_Document.pdf is read from
                // <cwd>/Resources/EmployeeDocs/7_3_Compliance_Document.pdf.
                string location = Path.Combine(pathToRead, Path.GetFileName(result.EmployeeComplianceDoc1));
                // A missing file throws here and is reported as the same 500 "Database Failure" as
                // a lookup error.
                byte[] b = System.IO.File.ReadAllBytes(location);
                // The content type is always application/pdf, whatever extension the stored name
                // has.
                return File(b, "application/pdf");
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Removes the database record only; this action does not touch the file on disk.
        /// </summary>
        [HttpDelete("{DocumentId}")]
        public async Task<IActionResult> Delete(int DocumentId)
        {
            try
            {
                var existingDoc = await _repository.GetEmployeesCompDoc(DocumentId);
                if (existingDoc == null)
                {
                    return NotFound();
                }

                _repository.Delete(existingDoc);

                // A save that reports false falls through to the BadRequest after the try block
                // rather than returning 202.
                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status202Accepted);
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");
            }
            return BadRequest();
        }

        /// <summary>
        /// First half of creating a document: the record is inserted with no file, and the returned
        /// id is what the client passes to uploadEmployeeDocFile.
        /// </summary>
        [HttpPost]
        [Route("uploadEmployeeDoc/{EmployeeId}")]
        public async Task<ActionResult<int>> Post(int EmployeeId, EmployeeComplianceDocViewModel model)
        {
            try
            {
                var complianceDoc = _mapper.Map<EmployeeComplianceDoc>(model);
                _repository.Add(complianceDoc);

                if (await _repository.SaveChangesAsync())
                {
                    

                    // The id is read after the save so that it holds the value assigned when the
                    // row was inserted.
                    return complianceDoc.EmployeeComplianceDocId;
                }
                return BadRequest();
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Second half of creating a document: requires a record already made by Post, names the
        /// file after it, stores that path on the record, then writes the file.
        /// </summary>
        [HttpPut]
        [DisableRequestSizeLimit]
        [Route("uploadEmployeeDocFile/{ComplianceDocId}")]
        public async Task<ActionResult<string>> Upload(int ComplianceDocId)
        {

            try
            {
                string fileType = "";
                // Only the first file of the multipart form is used; a request with no files
                // throws and yields 500.
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "EmployeeDocs");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                // Any content type other than application/pdf leaves the extension empty, so the
                // saved name has no extension.
                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }

                // The uploaded file's name must parse as an integer; any other name throws and the
                // request ends with 500.
                int EmployeeId = int.Parse(file.FileName);


                var existingCompDoc = await _repository.GetEmployeesCompDoc(ComplianceDocId);
                if (existingCompDoc == null)
                    return NotFound("Could not find skill");

               // The name is built from the record's own ids, e.g. document 7 for employee 3 as a
               // PDF gives 7_3_Compliance_Document.pdf, so re-uploads for the same record map to
               // the same name.
               string fileName = existingCompDoc.EmployeeComplianceDocId + "_" + existingCompDoc.EmployeeId + "_Compliance_Document" + fileType;

                string ComplianceDocumentFile = Path.Combine(pathToSave, fileName);
                // The full absolute path is stored, though GetDocument keeps only its file-name
                // part when reading.
                existingCompDoc.EmployeeComplianceDoc1 = ComplianceDocumentFile;


                // The path is saved before the file is written; if the save reports false, nothing
                // is written and the result is 400.
                if (await _repository.SaveChangesAsync())
                {
                    // An empty upload after a successful save still leaves the new path on the
                    // record but writes no file and returns 400.
                    if (file.Length > 0)
                    {

                        var fullPath = Path.Combine(pathToSave, fileName);
                        // FileMode.Create truncates any existing file of the same name, so the
                        // latest upload replaces the earlier one.
                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            file.CopyTo(stream);

                        }
                        return StatusCode(StatusCodes.Status201Created);
                    }
                    return BadRequest();
                }
                return BadRequest();
            }
            catch (Exception) {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }


        }

        /// <summary>
        /// Applies the client's edits to an existing record while keeping its stored file path.
        /// </summary>
        [HttpPut]
        [Route("EditEmployeeDoc/{DocumentId}")]
        public async Task<ActionResult<EmployeeComplianceDocViewModel>> Edit(int DocumentId, EmployeeComplianceDocViewModel model)
        {
            try
            {
                var existingDoc = await _repository.GetEmployeesCompDoc(DocumentId);
                if (existingDoc == null)
                    return NotFound("Could not find document");

                // The stored path is copied into the model first so the mapping below cannot
                // overwrite it with whatever the client sent.
                model.EmployeeComplianceDoc1 = existingDoc.EmployeeComplianceDoc1;

                _mapper.Map(model, existingDoc);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }

                return BadRequest();
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Replaces the file behind an existing record without changing any database field.
        /// </summary>
        [HttpPut]
        [DisableRequestSizeLimit]
        [Route("ReuploadEmployeeDocFile/{ComplianceDocId}")]
        public async Task<ActionResult<string>> ReUpload(int ComplianceDocId)
        {
            try
            {
                string fileType = "";
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "EmployeeDocs");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }

                int EmployeeId = int.Parse(file.FileName);


                var existingCompDoc = await _repository.GetEmployeesCompDoc(ComplianceDocId);
                if (existingCompDoc == null)
                    return NotFound("Could not find skill");

                // Builds the same name Upload uses for this record and content type, so a PDF
                // re-upload overwrites the file the record already points to.
                string fileName = existingCompDoc.EmployeeComplianceDocId + "_" + existingCompDoc.EmployeeId + "_Compliance_Document" + fileType;
                if (file.Length > 0)
                {

                    var fullPath = Path.Combine(pathToSave, fileName);
                    // The file is written straight away with no save call, as the record itself is
                    // left unchanged.
                    using (var stream = new FileStream(fullPath, FileMode.Create))
                    {
                        file.CopyTo(stream);

                    }
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }
                return BadRequest();
            }
            catch(Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Internal server error");
            }
           
        }

    }
}
