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
                int fileID = 0;
                string fileType = "";
                var file = Request.Form.Files[0];

                //Get path to save files
                string folderName = Path.Combine("Resources", "Drawings");
                string pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
            
                //get drawing data
                int drawingTypeID = int.Parse(file.FileName);
                string testname = Request.Form["drawingName"].ToString();
                DateTime today = DateTime.Today;
                string testdesc = Request.Form["drawingDesc"].ToString();

                //string to int            
                string projectID = Request.Form["ProjectID"].ToString();

                Drawing lastFileRecord = _appDbContext.Drawing.OrderByDescending(a => a.DrawingId).FirstOrDefault();
                if (lastFileRecord == null)
                {
                    fileID = 1;
                }
                else fileID = int.Parse(lastFileRecord.DrawingId.ToString()) +1;

                //Order files under the given format (Drawing Type ID)_(File ID)
                if(file.ContentType == "application/pdf")
                {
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
                string temp = drawingTypeID.ToString() + "_" + fileID.ToString() + fileType;
                string drawingfile = Path.Combine(pathToSave, temp );

                DrawingViewModel D = new DrawingViewModel()
                {
                    Name = testname,
                    CreatedDate = today,
                    DrawingDescription = testdesc,
                    DrawingFile = Path.Combine(pathToSave, temp ),
                    DrawingTypeId = drawingTypeID,
                    ProjectId = Convert.ToInt32(projectID),
                };

                Drawing DFile = _mapper.Map<Drawing>(D);
                if (file.Length == 0)
                {
                    return BadRequest();
                }
                _repository.Add(DFile);


                
                if (await _repository.SaveChangesAsync())
                {
                    if (file.Length > 0)
                    {
                        string fileName = drawingfile;
                     
                        //File path to be saved
                        string fullPath = Path.Combine(pathToSave, fileName);
                        string dbPath = Path.Combine(folderName, fileName);

                        ////Save files in the directory                 


                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            file.CopyTo(stream);
                        }

                        string lastFileRecord1 = DFile.DrawingId.ToString();

                        return lastFileRecord1;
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

        [HttpGet]
        [Authorize(Roles = "Administrator,Director,Draftsperson")]
        public async Task<ActionResult<DrawingDetailsViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllDrawingAsync();
                return _mapper.Map<DrawingDetailsViewModel[]>(results);
            }

            catch (Exception e)
            {
                String error = e.Message;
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

                byte[] b = System.IO.File.ReadAllBytes(location);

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

            catch (Exception r)
            {
                string error = r.Message;
                this.StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");
            }

            return BadRequest();
        }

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
            catch (Exception e)
            {
                String error = e.Message;
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }


        [HttpPut("{drawingId}")]
        [Authorize(Roles = "Administrator,Director,Draftsperson")]
        public async Task<ActionResult<DrawingViewModel>> Put(int drawingId, DrawingViewModel model)
        {
            try
            {
                var existingEmp = await _repository.GetDrawingAsync(drawingId);

                if (existingEmp == null) return this.NotFound("Could not find skill");

                model.CreatedDate = existingEmp.CreatedDate;
                model.DrawingId = drawingId;

                _mapper.Map(model, existingEmp);


                if (await _repository.SaveChangesAsync())
                {
                    return _mapper.Map<DrawingViewModel>(existingEmp);
                }
            }
            catch (Exception e)
            {
                string temp = e.Message;
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            return this.BadRequest();
        }
    }
}
