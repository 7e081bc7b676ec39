/*
 * Exposes one read endpoint that returns the employee-team records the repository finds for a team
 * id, mapped to detail view models. Any exception becomes a 500 with a fixed message, and no null
 * check turns an empty result into 404.
 */
using System;
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.Routing;

using Twilio;
using Twilio.Rest.Lookups.V1;
using Twilio.Rest.Verify.V2.Service;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeTeamController : ControllerBase
    {
        
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        private readonly AppDBContext _appDbContext;

        public EmployeeTeamController(AppDBContext appDbContext,IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
            _appDbContext = appDbContext;
        }

        [HttpGet("{teamID}")]
        [Route("EmployeeTeam")]
        public async Task<ActionResult<EmployeeTeamDetailsViewModel[]>> Get(int teamId)
        {
            try
            {
                // Model binding matches names without regard to case, so the teamID route value
                // binds to the teamId parameter. The repository result is mapped straight to the
                // array view model.
                var results = await _repository.GetAllEmployeeTeamsAsync(teamId);
                return _mapper.Map<EmployeeTeamDetailsViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "DataBase failure");
            }
        }
    }
}
