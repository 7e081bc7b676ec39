/*
 * Handles two site go-ahead construction documents for a project: an equipment housing file and a
 * cooling system file. The two GET actions load the project through IRepository and stream the
 * file at its stored path back as a PDF. The two upload actions read the project ID from the
 * uploaded file's name and write the file under Resources in the current directory. They build the
 * file name from the project and set that path on the loaded project. The PUT action rebuilds both
 * paths with a .pdf name, maps the incoming view model onto the project and saves through the
 * repository. Every action turns an exception into a 500.
 */
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace WelteLin.Controllers.Site_Go_Ahead
{
    [Route("api/[controller]")]
    [ApiController]
    public class ConstructionDetails : ControllerBase
    {
        private readonly AppDBContext _appDbContext;
        private readonly IMapper _mapper;
        private readonly IRepository _repository;
        public ConstructionDetails(AppDBContext appDbContext, IMapper mapper, IRepository repository)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        /// <summary>
        /// Returns 404 only when the project itself is not found.
        /// </summary>
        [HttpGet("GetEquipmentHousingDoc/{ProjectID}")]

        public async Task<ActionResult<byte[]>> Get(int ProjectID)
        {
            try
            {
                var result = await _repository.GetProjectDetailsAsync(ProjectID);

                if (result == null) return NotFound();
                var location = result.EquipmentHousing;
                // A null stored path or a missing file makes ReadAllBytes throw, and the catch
                // reports that as a 500 rather than a 404.
                var b = System.IO.File.ReadAllBytes(location);
                // The content type is always application/pdf, even when the stored file name has
                // no extension.
                return File(b, "application/pdf");
            }
            catch (Exception)
            {
                return StatusCode(500, "Database Failure");
            }
        }

        [HttpGet("GetCoolingSystemDoc/{ProjectID}")]

        public async Task<ActionResult<byte[]>> GetCoolingSystemDoc(int ProjectID)
        {
            try
            {
                var result = await _repository.GetProjectDetailsAsync(ProjectID);

                if (result == null) return NotFound();
                // Same flow as Get, but reading the project's CoolingSystemDocument path instead.
                var location = result.CoolingSystemDocument;
                var b = System.IO.File.ReadAllBytes(location);
                return File(b, "application/pdf");
            }
            catch (Exception)
            {
                return StatusCode(500, "Database Failure");
            }
        }

        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("CaptureEquipmentHousing")]
        public async Task<ActionResult<string>> Post()
        {
            try
            {

                // Stays empty for any content type other than PDF, so such a file is written with
                // no extension.
                string fileType = "";
                // Only the first form file is used; a request with no files throws on this index
                // and ends in the 500 branch.
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "EquipmentHousing");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                if (file.ContentType == "application/pdf") // check file Type and assign an extension to the file being uploaded.
                {
                    fileType = ".pdf";
                }
                int projectID = int.Parse(file.FileName); // Get the Project ID value being passed as the file name.
                // A file name that is not a whole number makes int.Parse throw (500) before this
                // lookup; an unknown ID returns 404.
                var existingProject = await _repository.GetProjectDetailsAsync(projectID); // get the project details.
                if (existingProject == null) return NotFound("Could not find skill");



                // For project 12 sending a PDF, this gives 12_ + NameForFiles() +
                // _EquipmentHousing.pdf inside Resources/EquipmentHousing.
                string fileName = existingProject.ProjectId.ToString() + "_" + existingProject.NameForFiles() + "_EquipmentHousing" + fileType;
                string EquipmentHousingfile = Path.Combine(pathToSave, fileName);



                // The path is assigned to the loaded project before the length check, so it is
                // already set even when an empty file then gets a 400.
                existingProject.EquipmentHousing = EquipmentHousingfile;


                // An empty upload writes nothing and returns 400.
                if (file.Length > 0)
                {


                    var fullPath = Path.Combine(pathToSave, fileName);

                    // FileMode.Create replaces any file already at this path, so a second upload
                    // for the same project overwrites the earlier document.
                    using (var stream = new FileStream(fullPath, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }

                    return Ok();
                }
                else
                {
                    return BadRequest();
                }

            }
            catch (Exception)
            {
                return StatusCode(500, "Database failure");

            }
        }


        /// <summary>
        /// Same steps as Post, but for the cooling system document under
        /// Resources/CoolingSystemDocuments. On success it returns the project mapped to a
        /// ProjectViewModel instead of an empty 200.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("CaptureCoolingSystemDocument")]
        public async Task<ActionResult<ProjectViewModel>> CoolingSystemDocument()
        {
            try
            {

                string fileType = "";
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "CoolingSystemDocuments");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                if (file.ContentType == "application/pdf") // check file Type and assign an extension to the file being uploaded.
                {
                    fileType = ".pdf";
                }
                int projectID = int.Parse(file.FileName); // Get the Project ID value being passed as the file name.
                var existingProject = await _repository.GetProjectDetailsAsync(projectID); // get the project details.
                if (existingProject == null) return NotFound("Could not find skill");



                string fileName = existingProject.ProjectId.ToString() + "_" + existingProject.NameForFiles() + "_CoolingSystemDocuments" + fileType;
                string CoolingSystemDocumentfile = Path.Combine(pathToSave, fileName);



                existingProject.CoolingSystemDocument = CoolingSystemDocumentfile;


                if (file.Length > 0)
                {


                    var fullPath = Path.Combine(pathToSave, fileName);

                    using (var stream = new FileStream(fullPath, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }

                }
                else
                {
                    return BadRequest();
                }


                // The mapped result carries the CoolingSystemDocument path set above.
                return _mapper.Map<ProjectViewModel>(existingProject);




            }
            catch (Exception)
            {
                return StatusCode(500, "Database failure");

            }
        }


        // Update the equipment housing and cooling system acceptance status project records.
        [HttpPut("{ProjectId}")]
        public async Task<ActionResult<ProjectViewModel>> Put(int ProjectID, ProjectViewModel model)
        {

            try
            {

                var existingProject = await _repository.GetProjectDetailsAsync(ProjectID);
                // The route value replaces any ProjectId in the body, so mapping the model onto
                // the entity keeps the entity's own ID.
                model.ProjectId = ProjectID;
                if (existingProject == null) return NotFound("Could not find skill");

                var folderName = Path.Combine("Resources", "CoolingSystemDocuments");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                // Unlike the upload actions, this name always ends in .pdf, whatever type was
                // uploaded.
                string CoolingSystemDocumentName = existingProject.ProjectId.ToString() + "_" + existingProject.NameForFiles() + "_CoolingSystemDocuments.pdf";
                // Both the model and the entity get this server-built path, so the entity ends
                // with it whether or not the mapping copies the property, and any path sent in the
                // body is discarded.
                model.CoolingSystemDocument = Path.Combine(pathToSave, CoolingSystemDocumentName);
                existingProject.CoolingSystemDocument = Path.Combine(pathToSave, CoolingSystemDocumentName);
                var EquipmentHousingFolderName = Path.Combine("Resources", "EquipmentHousing");
                var EquipmentHousingPathToSave = Path.Combine(Directory.GetCurrentDirectory(), EquipmentHousingFolderName);
                string EquipmentHousingName = existingProject.ProjectId.ToString() + "_" + existingProject.NameForFiles() + "_EquipmentHousing.pdf";
                // Same treatment for the equipment housing path as for the cooling system path
                // above.
                model.EquipmentHousing = Path.Combine(EquipmentHousingPathToSave, EquipmentHousingName);
                existingProject.EquipmentHousing = Path.Combine(EquipmentHousingPathToSave, EquipmentHousingName);
                // Copies the model onto the loaded project before saving.
                _mapper.Map(model, existingProject);
                // If SaveChangesAsync returns false, the method falls through to the 400 at the
                // end.
                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(200, "Success");
                }
            }
            catch (Exception)
            {
                return StatusCode(500, "Database failure");

            }

            return BadRequest();
        }
    }
}
