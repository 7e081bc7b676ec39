/*
 * Exposes REST endpoints under api/Drawing for drawing records and their files. Upload reads a
 * multipart form and numbers the new record from the highest stored DrawingId. It saves the mapped
 * record through the repository and only then writes the file to Resources/Drawings under the
 * working directory. The stored full path is later read back by the single-drawing GET, which
 * streams the file. The other actions list drawings, fetch details, edit and delete through
 * IRepository, with AutoMapper converting between entities and view models, and most actions are
 * limited to the Administrator, Director and Draftsperson roles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using WelteLin.Models;
using AutoMapper;
using WelteLin.ViewModels;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DrawingController : Controller
    {
        /// <summary>
        /// Used only by Upload, to read the latest Drawing row directly; the writes themselves go
        /// through the repository.
        /// </summary>
        private readonly AppDBContext _appDbContext;
        private readonly IMapper _mapper;
        private readonly IRepository _repository;

        public DrawingController(IRepository repository, IMapper mapper, AppDBContext appDbContext)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        [HttpPost, DisableRequestSizeLimit]
        [Route("Uploaddrawing")]
        [Authorize(Roles = "Administrator,Director,Draftsperson")]
        public async Task<ActionResult<string>> Upload()
        {
            try
            {
                // The number placed in the stored file name; it is predicted before the insert
                // rather than taken from the saved record.
                int fileID = 0;
                string fileType = "";
                // Only the first uploaded file is used, and an empty file list makes this index
                // throw, which the catch turns into 500. The file's name is parsed below as the
                // drawing type ID, so a non-numeric name makes int.Parse throw and also ends in
                // 500.
                var file = Request.Form.Files[0];

                //Get path to save files
                string folderName = Path.Combine("Resources", "Drawings");
                // Relative to the process working directory, so where files land depends on where
                // the host is started; the full path is what the record stores.
                string pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
            
                //get drawing data
                int drawingTypeID = int.Parse(file.FileName);
                string drawingName = Request.Form["drawingName"].ToString();
                // Date only, with a zero time part, taken from the server's local clock.
                DateTime today = DateTime.Today;
                // A missing form field gives an empty string; for ProjectID, Convert.ToInt32 then
                // throws and the request ends in 500.
                string drawingDesc = Request.Form["drawingDesc"].ToString();

                //string to int            
                string projectID = Request.Form["ProjectID"].ToString();

                // Highest existing DrawingId plus one: a last ID of 41 gives 42, and an empty
                // table gives 1.
                Drawing lastFileRecord = _appDbContext.Drawing.OrderByDescending(a => a.DrawingId).FirstOrDefault();
                if (lastFileRecord == null)
                {
                    fileID = 1;
                }
                else fileID = lastFileRecord.DrawingId + 1;

                //Order files under the given format (Drawing Type ID)_(File ID)
                if(file.ContentType == "application/pdf")
                {
                    // The extension follows the declared content type: application/pdf gives .pdf,
                    // application/zip gives .zip, and any other type gives .png.
                    fileType = ".pdf";
                } 
                else if (file.ContentType == "application/zip")
                {
                    fileType = ".zip";
                }
                else
                {
                    fileType  = ".png";
                }
                // Example: drawing type 3, predicted ID 42 and a PDF give "3_42.pdf".
                // FileMode.Create below overwrites any existing file of that name.
                string fileName = drawingTypeID.ToString() + "_" + fileID.ToString() + fileType;
                string drawingfile = Path.Combine(pathToSave, fileName);

                // The precomputed full path goes into DrawingFile so the GET by ID can read the
                // bytes straight from disk.
                DrawingViewModel drawingModel = new DrawingViewModel()
                {
                    Name = drawingName,
                    CreatedDate = today,
                    DrawingDescription = drawingDesc,
                    DrawingFile = drawingfile,
                    DrawingTypeId = drawingTypeID,
                    ProjectId = Convert.ToInt32(projectID),
                };

                Drawing drawing = _mapper.Map<Drawing>(drawingModel);
                // An empty upload is rejected before anything is added to the repository, so no
                // record is created for it.
                if (file.Length == 0)
                {
                    return BadRequest();
                }
                _repository.Add(drawing);


                
                // The file is written only after the record is saved; if writing throws, the saved
                // record remains and the caller gets 500.
                if (await _repository.SaveChangesAsync())
                {
                    if (file.Length > 0)
                    {
                        //File path to be saved
                        string fullPath = Path.Combine(pathToSave, fileName);

                        ////Save files in the directory                 


                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            file.CopyTo(stream);
                        }

                        // Returns the ID held by the record after saving, not the fileID used in
                        // the file name.
                        return drawing.DrawingId.ToString();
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

        /// <summary>
        /// Lists every drawing through the repository, mapped to detail view models; any exception
        /// becomes 500 "Database Failure".
        /// </summary>
        [HttpGet]
        [Authorize(Roles = "Administrator,Director,Draftsperson")]
        public async Task<ActionResult<DrawingDetailsViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllDrawingAsync();
                return _mapper.Map<DrawingDetailsViewModel[]>(results);
            }

            catch (Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet("{drawingId}")]
        [Authorize(Roles = "Administrator,Director,Draftsperson")]
        public async Task<ActionResult<string>> Get(int drawingId)
        {

            try
            {
                var result = await _repository.GetDrawingAsync(drawingId);
                if (result == null)              
                    return NotFound();

                string location = result.DrawingFile;

                // Reads the whole file into memory from the stored absolute path; a missing file
                // throws and is reported as 500 "Database Failure".
                byte[] b = System.IO.File.ReadAllBytes(location);

                // The response content type is always application/pdf, whatever extension the
                // upload received.
                return File(b, "application/pdf");

            }
            catch (Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpDelete("{ID}")]
        [Authorize(Roles = "Administrator,Director,Draftsperson")]
        public async Task<IActionResult> Delete(int ID)
        {
            try
            {
                //Find if the drawing exist
                var existingdrawing = await _repository.GetDrawingAsync(ID);
                if (existingdrawing == null)
                {
                    return NotFound();
                }

                _repository.Delete(existingdrawing);
                if (await _repository.SaveChangesAsync())
                {
                    return Ok();
                }
            }

            catch (Exception)
            {
                // This StatusCode result is not returned, so an exception falls through to the
                // BadRequest at the end, as does a save that reports failure.
                this.StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");
            }

            return BadRequest();
        }

        /// <summary>
        /// Detail lookup through GetAllDrawingDetails. Its GetDrawing/{drawingId} route keeps it
        /// apart from the file-returning GET, and unlike the other actions here it has no Authorize
        /// attribute.
        /// </summary>
        [HttpGet("GetDrawing/{drawingId}")]
        public async Task<ActionResult<DrawingDetailsViewModel>> get(int drawingId)
        {
            try
            {
                var result = await _repository.GetAllDrawingDetails(drawingId);

                if (result == null)
                    return NotFound();

                return _mapper.Map<DrawingDetailsViewModel>(result);

            }
            catch (Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }


        [HttpPut("{drawingId}")]
        [Authorize(Roles = "Administrator,Director,Draftsperson")]
        public async Task<ActionResult<DrawingViewModel>> Put(int drawingId, DrawingViewModel model)
        {
            try
            {
                var existingDrawing = await _repository.GetDrawingAsync(drawingId);

                if (existingDrawing == null) return this.NotFound("Could not find skill");

                // Keeps the original creation date and forces the route ID onto the model, so body
                // values for these are ignored when the mapper copies the model onto the loaded
                // entity.
                model.CreatedDate = existingDrawing.CreatedDate;
                model.DrawingId = drawingId;

                _mapper.Map(model, existingDrawing);


                // On success the updated entity is mapped back and returned; a save the repository
                // reports as failed falls through to BadRequest.
                if (await _repository.SaveChangesAsync())
                {
                    return _mapper.Map<DrawingViewModel>(existingDrawing);

                }
            }
            catch (Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            return this.BadRequest();
        }
    }
}
