/*
 * Serves project statuses over HTTP: it can list them, fetch one, create, update and delete them,
 * and it can also set which status a project has. Each action reads and writes through the
 * injected repository and uses the mapper to convert between ProjectStatus entities and view
 * models. Changes are only staged on the repository until SaveChangesAsync runs, and a false
 * result from that call becomes a 400. Each action catches any exception and answers 500 "Database
 * Failure".
 */
using System;
using System.Security.Claims;
using System.Threading.Tasks;
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace WelteLin.Controllers
{
    /// <summary>
    /// The [controller] token takes the class name without its Controller suffix, so every route
    /// below starts with api/ProjectStatus.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class ProjectStatusController : ControllerBase
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public ProjectStatusController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet]
        public async Task<ActionResult<ProjectStatusViewModel []>> Get()
        {
            try
            {
                ProjectStatus[] results =  await _repository.GetAllProjectStatuses();
                

                // The whole entity array is mapped into a view-model array in one call, so an
                // empty table gives an empty JSON array.
                return _mapper.Map<ProjectStatusViewModel[]>(results);
            }
            catch (Exception)
            {  
                return StatusCode(StatusCodes.Status500InternalServerError,"Database Failure");
            }
        }

        [HttpGet("{ProjectStatusID}")]
        public async Task<ActionResult<ProjectStatusViewModel>> Get(int ProjectStatusID)
        {
            try
            {
                ProjectStatus result = await _repository.GetAnProjectStatus(ProjectStatusID);

                // A missing id gives a 404 rather than a null body.
                if(result == null) return NotFound();

                return _mapper.Map<ProjectStatusViewModel>(result);
            }
            catch (Exception)
            {  
                return StatusCode(StatusCodes.Status500InternalServerError,"Database Failure");
            }
        }

        [HttpPost]
        public async Task<ActionResult<string>> Post(ProjectStatusViewModel model)
        {
            try
            {

                ProjectStatus projectStatus = _mapper.Map<ProjectStatus>(model);

                // This only stages the new entity, and nothing is written until SaveChangesAsync
                // runs.
                _repository.Add(projectStatus);

                if (await _repository.SaveChangesAsync())
                {
                    return "Success";
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError,
                    "Database Failure");
            }

            // This is reached only when the save reports false, because an exception returns 500
            // first.
            return BadRequest();

        }

        // UPDATE ACTUAL STATUS
        [HttpPut("updatActualStatus/{ProjectStatusID}")]
        public async Task<ActionResult<ProjectStatusViewModel>> PutStatus(int ProjectStatusID, ProjectStatusViewModel model)
        {
            try
            {
                ProjectStatus existingProjectStatus = await _repository.GetAnProjectStatus(ProjectStatusID);
                // The id from the route replaces any id sent in the body, so the mapping below
                // cannot change which status is being edited.
                model.ProjectStatusId = ProjectStatusID;
                if(existingProjectStatus==null) return NotFound("Could not find Project Status");

                // The mapper copies the model's values onto the fetched entity in place instead of
                // creating a new one, so the save below persists them.
                _mapper.Map(model, existingProjectStatus);

                if(await _repository.SaveChangesAsync())
                {
                    return _mapper.Map<ProjectStatusViewModel>(existingProjectStatus);
                }

                
            }
            catch (Exception)
            {  
               return StatusCode(StatusCodes.Status500InternalServerError, 
                   "Database Failure"); 
            }
            // This is reached when the save reports false after the entity was found.
            return BadRequest();
        }

        [HttpDelete("{ProjectStatusID}")]
        public async Task<IActionResult> Delete(int ProjectStatusID)
        {
            try
            {
                ProjectStatus existingProjectStatus = await _repository.GetAnProjectStatus(ProjectStatusID);

                if(existingProjectStatus==null)
                {
                    return NotFound();
                }

                // Deletion is staged on the entity that was loaded, so an unknown id never reaches
                // the repository's Delete.
                _repository.Delete(existingProjectStatus);

                if(await _repository.SaveChangesAsync())
                {
                    return Ok();
                }
            }
            catch (Exception)
            {
               return StatusCode(StatusCodes.Status500InternalServerError, 
                   "Database Failure");
            }
            return BadRequest();

        }

        

// UPDATE STATUS BY PROJECTID

        [HttpPut("{ProjectId}")]
        public async Task<ActionResult<ProjectViewModel>> Put(int ProjectId, ProjectStatusViewModel updatedStatus)
        {
            try
            {
                Project currentProject = await _repository.GetProjectDetailsAsync(ProjectId);
                if (currentProject == null) return NotFound();

                // DateTime.Now is the server's local time, not UTC.
                DateTime localDate = DateTime.Now;


                // A second copy of the project is loaded, and only its status id and DateUpdated
                // take values from the request before it is mapped onto currentProject.
                Project updatedProject = await _repository.GetProjectDetailsAsync(ProjectId);
                updatedProject.ProjectStatusId = updatedStatus.ProjectStatusId;
                updatedProject.DateUpdated = localDate;
                
                _mapper.Map(updatedProject, currentProject);

                if (await _repository.SaveChangesAsync())
                {
                    // The call answers 200 with no body, even though its declared return type is
                    // ProjectViewModel.
                    return StatusCode(200);

                }
                
                

                return BadRequest();
            }
            catch (Exception)
            {  
               return StatusCode(StatusCodes.Status500InternalServerError,
                    "Database Failure"); 
            }
           
        }
    }
}
