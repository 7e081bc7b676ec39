/*
 * Manages teams, their members and their allocation to projects over api/Team, moving data between
 * repository entities and view models with AutoMapper. Allocation, member and delete requests
 * answer 200 OK and place the intended status code (201 or 405) inside the JSON body, so callers
 * must read the body rather than the HTTP status to tell success from a duplicate. Duplicates are
 * found by loading existing rows and comparing ids in memory before adding. Deactivating a team
 * goes through Put, which sets its status to "Inactive" instead of removing it.
 */
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class TeamController : Controller
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        private readonly AppDBContext _appDbContext;

        public TeamController(AppDBContext appDbContext, IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
            _appDbContext = appDbContext;
        }

        [HttpPost]
        [Route("DeleteAllocatedTeam")]
        public async Task<IActionResult> Delete(ConstructionTeamViewModel model)
        {
            try
            {
                // The allocation is found by the pair of team id and project id from the posted
                // body, since this delete is a POST with no route id.
                var existingTeam = await _repository.GetConstructionTeam(model.TeamId, model.ProjectId);
                if (existingTeam == null)
                {
                    return this.NotFound();
                }
                _repository.Delete(existingTeam);
                if (await _repository.SaveChangesAsync())
                {
                    // The HTTP status is 200, and the 201 travels in the body as the serialized
                    // StatusCodeResult.
                    return Ok(new { StatusCode = StatusCode(201) });
                }
            }
            catch (Exception)
            {
                return this.StatusCode(500, "Database Failure");
            }
            return this.BadRequest();
        }

        [HttpPost]
        [Route("AllocateTeam")]
        public async Task<ActionResult<ConstructionTeamViewModel>> PostTeam(ConstructionTeamViewModel model)
        {


            try
            {
                TeamConstructionSite[] results = await _repository.GetAllConstructionTeamsAsync();
                foreach (TeamConstructionSite con in results)
                {
                    // A team may be allocated to a given project only once. The same team on
                    // another project, or another team on this project, passes.
                    if (model.TeamId == con.TeamId && model.ProjectId == con.ProjectId)
                    {
                        return Ok(new { StatusCode = StatusCode(405) });
                    }

                }
                TeamConstructionSite team = _mapper.Map<TeamConstructionSite>(model);

                _repository.Add(team);

                if (await _repository.SaveChangesAsync())
                    return Ok(new { StatusCode = StatusCode(201) });

            }
            catch (Exception e)
            {
                // Unlike the read actions, this one returns the exception's message as the 500
                // body.
                return this.StatusCode(500,e.Message);
            }
            return this.BadRequest();
        }


        [HttpGet]
        public async Task<ActionResult<TeamDetailsViewModel[]>> Get()
        {
            try
            {
                Team[] results = await _repository.GetAllTeamsAsync();
                return _mapper.Map<TeamDetailsViewModel[]>(results);
            }
            catch (Exception)
            {
                return this.StatusCode(500, "DataBase failure");
            }
        }

        [HttpGet]
        [Route("GetAllocatedTeams/{projectID}")]
        public async Task<ActionResult<AllocatedTeamsDetailsViewModel[]>> GetAllocatedTeams(int projectID)
        {
            try
            {
                TeamConstructionSite[] results = await _repository.GetAllocatedTeamsAsync(projectID);
                return _mapper.Map<AllocatedTeamsDetailsViewModel[]>(results);
            }
            catch (Exception)
            {
                return this.StatusCode(500, "DataBase failure");
            }
        }

        [HttpGet("{teamID}")]
        public async Task<ActionResult<TeamDetailsViewModel>> GetTeam(int teamID)
        {
            try
            {
                Team team = await _repository.GetTeamAsync(teamID);
                // No NotFound check is made here, so an unknown id goes straight to the mapper.
                return _mapper.Map<TeamDetailsViewModel>(team);
            }
            catch (Exception)
            {
                return this.StatusCode(500, "DataBase failure");
            }
        }

        [HttpPost]
        [Route("AddTeam")]
        public async Task<ActionResult<TeamViewModel>> Post(TeamViewModel model)
        {
            try
            {
                Team team = _mapper.Map<Team>(model);
                _repository.Add(team);

                if (await _repository.SaveChangesAsync())
                {
                    // TeamId is read after the save, so the response carries whatever key the save
                    // gave the new team.
                    return Ok(new { team.TeamId, StatusCode = StatusCode(201) });
                }
                
            }
            catch (Exception e)
            {
                return this.StatusCode(500, e.Message);
            }
            return this.BadRequest();
        }

        [HttpPost]
        [Route("EmployeeTeam")]
        public async Task<ActionResult<string>> Post(EmployeeTeamViewModel model)
        {
            try
            {
                // Only the member rows of the posted team are loaded, so one employee may belong
                // to several teams but only once to each.
                EmployeeTeam[] results = await _repository.GetAllEmployeeTeamsAsync(model.TeamId);
                foreach (EmployeeTeam emp in results)
                {
                    if (model.EmployeeId == emp.EmployeeId)
                    {
                        return Ok(new { StatusCode = StatusCode(405) });
                    }

                }
                EmployeeTeam employeeTeam = _mapper.Map<EmployeeTeam>(model);

                _repository.Add(employeeTeam);

                if (await _repository.SaveChangesAsync())
                {
                    return Ok(new { StatusCode = StatusCode(201) });


                }
            }
            catch (Exception)
            {
                return this.StatusCode(500, "DataBase failure");
            }
            return this.BadRequest();
        }

        [HttpPut("{teamID}")]
        public async Task<ActionResult<TeamDetailsViewModel>> Put(int teamID)
        {
            try
            {
                var existingTeam = await _repository.GetTeamAsync(teamID);
                if (existingTeam == null) return this.NotFound("Could not find team");
                // Rather than taking a body, the update rebuilds the model from the stored team
                // with only TeamStatus changed to "Inactive". A PUT therefore deactivates the team
                // and leaves its name and site manager as they were.
                TeamViewModel model = new TeamViewModel { 
                TeamId = teamID,
                TeamName = existingTeam.TeamName,
                TeamStatus = "Inactive",
                SiteManagerEmployeeId = existingTeam.SiteManagerEmployeeId
                };


                _mapper.Map(model, existingTeam);
                if (await _repository.SaveChangesAsync())
                {
                    // The response is the team as it stands after the save, mapped to the details
                    // view.
                    return _mapper.Map<TeamDetailsViewModel>(existingTeam);
                }
            }
            catch (Exception)
            {
                return this.StatusCode(500, "Database failure");
            }
            return this.BadRequest();
        }


    }
}
