using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeHealthAndSafetyController : ControllerBase
    {
        //data Object
        private readonly AppDBContext _appDbContext;
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        //DI
        public EmployeeHealthAndSafetyController(AppDBContext appDbContext, IRepository repository, IMapper mapper)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet]
        public async Task<ActionResult<EmployeeHealthAndSafetyViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllEmployeeHS();
            
                return _mapper.Map<EmployeeHealthAndSafetyViewModel[]>(results);
            }
            catch (Exception e)
            {
                string error = e.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");     //Failed to get data
            }

        }

        [HttpPost]
        public async Task<ActionResult<string>> Post(EmployeeHealthAndSafetyViewModel model)
        {
            try
            {
                var employeeHealthAndSafety = _mapper.Map<EmployeeHealthAndSafety>(model);

                _repository.Add(employeeHealthAndSafety);
                //Commit

                if (await _repository.SaveChangesAsync())
                {
                    return "Success";
                }
            }
            catch (Exception e)
            {
                string error = e.Message;
                return StatusCode(StatusCodes.Status500InternalServerError, e.Message);     //Failed to add new data
            }

            return BadRequest();
        }

        [HttpGet("{HealthAndSafetyId}")]
        public async Task<ActionResult<EmployeeHealthandSafetyDetailsViewModel[]>> Get(int HealthAndSafetyId)
        {
            try
            {
                var result = await _repository.GetEmployeeHS(HealthAndSafetyId);
               if (result == null)
                    return NotFound();

                return _mapper.Map<EmployeeHealthandSafetyDetailsViewModel[]>(result);

            }
            catch (Exception e)
            {
                string error = e.Message;
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + error);
            }
        }

        [HttpDelete("{ID}")]
        public async Task<IActionResult> Delete(int ID)
        {
            try
            {
                var empSKills = await _repository.GetEmployeeHS(ID);

                if (empSKills == null) return NotFound();

                var count = empSKills;

                foreach (var empSKill in empSKills)
                {
                    _repository.Delete(empSKill);
                }

                if (await _repository.SaveChangesAsync())
                {
                    return Ok();
                }
            }

            catch (Exception r)
            {
                String error = r.Message;
                this.StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");
            }

            return BadRequest();
        }
    }
}
