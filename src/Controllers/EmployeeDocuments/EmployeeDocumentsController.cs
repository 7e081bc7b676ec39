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
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeDocumentsController : ControllerBase
    {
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

        [HttpGet]
        [Route("GetEmployeeDocuments/{EmployeeId}")]

        public async Task<ActionResult<EmployeeComplianceDocViewModel[]>> Get(int EmployeeId)
        {
            try
            {
                var results = await _repository.GetAllEmployeesCompDocs(EmployeeId);
                EmployeeComplianceDocViewModel[] test = _mapper.Map<EmployeeComplianceDocViewModel[]>(results);

                return test;
            }
            catch (Exception e)
            {
                string message = e.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        [HttpGet]
        [Route("GetDocument/{DocumentId}")]

        public async Task<ActionResult<EmployeeComplianceDocViewModel>> GetDoc(int DocumentId)
        {
            try
            {
                var results = await _repository.GetEmployeesCompDoc(DocumentId);
                EmployeeComplianceDocViewModel test = _mapper.Map<EmployeeComplianceDocViewModel>(results);

                return test;
            }
            catch (Exception e)
            {
                string message = e.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet("{DocumentId}")]
        public async Task<ActionResult<string>> GetDocumebt(int DocumentId)
        {
            try
            {
                var result = await _repository.GetEmployeesCompDoc(DocumentId);
                if (result == null) return NotFound();

                var folderName = Path.Combine("Resources", "EmployeeDocs");
                var pathToRead = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                string location = Path.Combine(pathToRead, Path.GetFileName(result.EmployeeComplianceDoc1));
                byte[] b = System.IO.File.ReadAllBytes(location);
                return File(b, "application/pdf");
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpDelete("{DocumentId}")]
        public async Task<IActionResult> Delete(int DocumentId)
        {
            try
            {
                var existingEmp = await _repository.GetEmployeesCompDoc(DocumentId);
                if (existingEmp == null)
                {
                    return NotFound();
                }

                _repository.Delete(existingEmp);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status202Accepted);
                }
            }
            catch (Exception r)
            {
                string error = r.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");
            }
            return BadRequest();
        }

        [HttpPost]
        [Route("uploadEmployeeDoc/{EmployeeId}")]
        public async Task<ActionResult<int>> Post(int EmployeeId, EmployeeComplianceDocViewModel model)
        {
            try
            {
                var ComplaiceDoc = _mapper.Map<EmployeeComplianceDoc>(model);
                _repository.Add(ComplaiceDoc);

                if (await _repository.SaveChangesAsync())
                {
                    

                    return ComplaiceDoc.EmployeeComplianceDocId;
                }
                return BadRequest();
            }
            catch (Exception r)
            {
                string error = r.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpPut]
        [DisableRequestSizeLimit]
        [Route("uploadEmployeeDocFile/{ComplianceDocId}")]
        public async Task<ActionResult<string>> Upload(int ComplianceDocId)
        {

            try
            {
                string fileType = "";
                var files = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "EmployeeDocs");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                if (files.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }

                int EmployeeId = int.Parse(files.FileName);


                var existingCompDoc = await _repository.GetEmployeesCompDoc(ComplianceDocId);
                if (existingCompDoc == null)
                    return NotFound("Could not find skill");

               string temp = (existingCompDoc.EmployeeComplianceDocId + "_" + existingCompDoc.EmployeeId).ToString() + "_Compliance_Document" + fileType;

                string ComplianceDocumentFile = Path.Combine(pathToSave, temp);
                existingCompDoc.EmployeeComplianceDoc1 = ComplianceDocumentFile;

                EmployeeComplianceDocViewModel model = _mapper.Map<EmployeeComplianceDocViewModel>(existingCompDoc);
                model.EmployeeComplianceDoc1 = Path.Combine(pathToSave, temp);


                if (await _repository.SaveChangesAsync())
                {
                    if (files.Length > 0)
                    {

                        var fileName = ComplianceDocumentFile;
                        var fullPath = Path.Combine(pathToSave, fileName);
                        var dbPath = Path.Combine(folderName, fileName);
                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            files.CopyTo(stream);

                        }
                        return StatusCode(StatusCodes.Status201Created);
                    }
                    return BadRequest();
                }
                return BadRequest();
            }
            catch (Exception e) {
                string error = e.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }


        }

        [HttpPut]
        [Route("EditEmployeeDoc/{DocumentId}")]
        public async Task<ActionResult<EmployeeComplianceDocViewModel>> Edit(int DocumentId, EmployeeComplianceDocViewModel model)
        {
            try
            {
                var existingDoc = await _repository.GetEmployeesCompDoc(DocumentId);
                if (existingDoc == null)
                    return NotFound("Could not find document");

                model.EmployeeComplianceDoc1 = existingDoc.EmployeeComplianceDoc1;

                _mapper.Map(model, existingDoc);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }

                return BadRequest();
            }
            catch (Exception r)
            {
                string error = r.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpPut]
        [DisableRequestSizeLimit]
        [Route("ReuploadEmployeeDocFile/{ComplianceDocId}")]
        public async Task<ActionResult<string>> ReUpload(int ComplianceDocId)
        {
            try
            {
                string fileType = "";
                var files = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "EmployeeDocs");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                if (files.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }

                int EmployeeId = int.Parse(files.FileName);


                var existingCompDoc = await _repository.GetEmployeesCompDoc(ComplianceDocId);
                if (existingCompDoc == null)
                    return NotFound("Could not find skill");

                string temp = (existingCompDoc.EmployeeComplianceDocId + "_" + existingCompDoc.EmployeeId).ToString() + "_Compliance_Document" + fileType;
                if (files.Length > 0)
                {

                    var fileName = temp;
                    var fullPath = Path.Combine(pathToSave, fileName);
                    var dbPath = Path.Combine(folderName, fileName);
                    using (var stream = new FileStream(fullPath, FileMode.Create))
                    {
                        files.CopyTo(stream);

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
