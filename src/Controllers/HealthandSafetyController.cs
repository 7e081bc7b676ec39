/*
 * Handles health and safety documents: uploading a file together with its metadata, listing and
 * reading records, streaming stored files back, updating metadata and deleting records. An upload
 * builds a file name from the type id and the next record id, saves the database record first and
 * only then writes the file under Resources/HSFiles in the current directory. The record stores
 * the full path, and the download actions later read that path back through the repository. Most
 * actions are limited to the listed roles, and exceptions are answered with a 500.
 */
using System;
using WelteLin.Models;
using WelteLin.ViewModels;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Syncfusion.XlsIO;
using System.IO;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;


namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class HealthandSafetyController : Controller
    {
        private readonly AppDBContext _appDbContext;
        private readonly IMapper _mapper;
        private readonly IRepository _repository;

        public HealthandSafetyController( AppDBContext appDbContext, IMapper mapper, IRepository repository)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("UploadHS")]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer")]
        public async Task<ActionResult<string>> Upload()
        {
            try
            {
                int fileID = 0;
                string fileType = "";
                // Only the first uploaded file is used; a request with no files throws and ends in
                // the 500 branch.
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "HSFiles");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                // The uploaded file's name is parsed as the health and safety type id, so the
                // client must send a purely numeric name; anything else throws and gives 500.
                var hsTypeID = int.Parse(file.FileName);
                var hsName = Request.Form["hsName"].ToString();
                DateTime today = DateTime.Today;
                var hsDesc = Request.Form["hsDesc"].ToString();
                // Takes the highest existing id so the new file name can carry the id the record
                // is expected to receive.
                var lastFileRecord = _appDbContext.HealthAndSafety.OrderByDescending(a => a.HealthAndSafetyId).FirstOrDefault();

                // An empty table starts at 1; otherwise the last id plus one is used, for example
                // last id 7 gives file id 8.
                if (lastFileRecord == null)
                {
                    fileID = 1;
                }
                else fileID = lastFileRecord.HealthAndSafetyId + 1;

                // PDF and ZIP content types keep their own extensions, and any other content type
                // is saved with ".png".
                if (file.ContentType == "application/pdf")
                    {
                    fileType = ".pdf";
                }
                else
                    if(file.ContentType == "application/zip")
                    {
                    fileType = ".zip";
                }
                else
                {
                    fileType = ".png";
                }


                // For example, type 3, file id 8 and a PDF give "3_8.pdf".
                string fileName = hsTypeID + "_" + fileID.ToString() + fileType;

                // The full path, not just the name, is stored on the record, so the download
                // actions can read the file straight from this value.
                var hsfile = Path.Combine(pathToSave, fileName);

                HealthAndSafetyViewModel hsModel = new HealthAndSafetyViewModel()
                {
                    Name = hsName,
                    CreatedDate = today,
                    HealthAndSafetyDescription = hsDesc,
                    HsFile = hsfile,
                    HstypeId = hsTypeID
                };

                var healthAndSafety = _mapper.Map<HealthAndSafety>(hsModel);

                _repository.Add(healthAndSafety);

                // The file is written only after the record is saved. If the file is empty the
                // method returns 400, but the record has already been committed.
                if (await _repository.SaveChangesAsync())
                {
                    if (file.Length > 0)
                    {
                        var fullPath = Path.Combine(pathToSave, fileName);

                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            file.CopyTo(stream);
                        }

                        // Returns the id actually assigned by the database, which the client can
                        // use for later calls.
                        return healthAndSafety.HealthAndSafetyId.ToString();
                    }
                    else
                    {
                        return BadRequest();
                    }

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


        [Authorize(Roles = "Administrator,Director, Health and Safety Officer")]
        [HttpGet]
        public async Task<ActionResult<HealthandSafetyDetailsViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllHealthAndSafetyAsync();
                return _mapper.Map<HealthandSafetyDetailsViewModel[]>(results);
                
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

        }


        [HttpGet("{HealthAndSafetyId}")]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer")]
        public async Task<ActionResult<string>> Get(int HealthAndSafetyId)
        {
            try
            {
                // The stored path is read fully into memory and always sent as application/pdf. A
                // missing file throws and is reported as the 500 "Database Failure" text.
                var result = await _repository.GetHealthAndSafetyFilesAsync(HealthAndSafetyId);
                if (result == null) return NotFound();
                string location = result.HsFile;
                byte[] b = System.IO.File.ReadAllBytes(location);
                return File(b, "application/pdf");
            }
            catch (System.Exception )
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet("GetHS/{HealthAndSafetyId}")]
        public async Task<ActionResult<HealthandSafetyDetailsViewModel>> GetDetails(int HealthAndSafetyId)

        {
            try
            {
                // Returns one record's details mapped to the detail view model; this route has no
                // role restriction.
                var result = await _repository.GetAllHealthAndSafetyDetails(HealthAndSafetyId);
                if (result == null) return NotFound();
                return _mapper.Map<HealthandSafetyDetailsViewModel>(result);

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

        }

        [HttpDelete("{ID}")]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer")]
        public async Task<IActionResult> Delete(int ID)
        {
            try
            {
                var existingHS = await _repository.GetHealthAndSafetyFilesAsync(ID);
                if (existingHS == null) { return NotFound(); }

                // Only the database record is removed through the repository; this action does not
                // delete the file on disk.
                _repository.Delete(existingHS);

                if (await _repository.SaveChangesAsync())
                {
                    return Ok();
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");
            }
            return BadRequest();
        }


        [HttpGet("GetHSfile/{HealthAndSafetyId}")]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer")]
        public async Task<ActionResult<byte[]>> get(int HealthAndSafetyId)
        {
            try
            {
                // Uses a separate repository lookup, getHSFile, and sends the bytes with the
                // "file/zip" content type whatever the file holds.
                var result = await _repository.getHSFile(HealthAndSafetyId);
                if (result == null) return NotFound();
                string location = result.HsFile;
                byte[] b = System.IO.File.ReadAllBytes(location);
                return File(b, "file/zip");
            }
            catch (System.Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpPut("{HealthAndSafetyId}")]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer")]
        public async Task<ActionResult<HealthAndSafetyViewModel>> Put(int HealthAndSafetyId, HealthAndSafetyViewModel model)
        {
            try
            {

                var existingHS = await _repository.GetHealthAndSafetyFilesAsync(HealthAndSafetyId);
                if (existingHS == null) return NotFound("Could not find skill");



                // The route id and the stored file path are copied onto the model before mapping.
                // That keeps the key and the saved file path unchanged whatever the body sends, so
                // only the other metadata is updated.
                model.HealthAndSafetyId = HealthAndSafetyId;
                model.HsFile = existingHS.HsFile;

                _mapper.Map(model, existingHS);
                if (await _repository.SaveChangesAsync())

                {
                    // Returns the updated entity mapped back to a view model, not the raw input.
                    return _mapper.Map<HealthAndSafetyViewModel>(existingHS);
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            return BadRequest();
        }



    }
}
