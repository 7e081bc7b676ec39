/*
 * Handles employee health-and-safety records under api/EmployeeHealthAndSafety through IRepository
 * and AutoMapper. One ID route serves both read and delete: GetEmployeeHS returns a collection for
 * the given ID. GET maps that collection to an array of detail view models, and DELETE removes it
 * record by record before one save. Errors on create and on the single read put the exception
 * message into the 500 response.
 */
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
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");     //Failed to get data
            }

        }

        [HttpPost]
        public async Task<ActionResult<string>> Post(EmployeeHealthAndSafetyViewModel model)
        {
            try
            {
                // Mapped straight to the entity and added without any duplicate check.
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
                return StatusCode(StatusCodes.Status500InternalServerError, e.Message);     //Failed to add new data
            }

            return BadRequest();
        }

        [HttpGet("{HealthAndSafetyId}")]
        public async Task<ActionResult<EmployeeHealthandSafetyDetailsViewModel[]>> Get(int HealthAndSafetyId)
        {
            try
            {
                // The result is a collection: null gives 404, while an empty collection is mapped
                // to an empty array.
                var result = await _repository.GetEmployeeHS(HealthAndSafetyId);
               if (result == null)
                    return NotFound();

                return _mapper.Map<EmployeeHealthandSafetyDetailsViewModel[]>(result);

            }
            catch (Exception e)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + e.Message);
            }
        }

        [HttpDelete("{ID}")]
        public async Task<IActionResult> Delete(int ID)
        {
            try
            {
                var employeeHS = await _repository.GetEmployeeHS(ID);

                if (employeeHS == null) return NotFound();

                // Every record returned for the ID is marked for deletion, and one
                // SaveChangesAsync call commits them together.
                foreach (var employeeHSRecord in employeeHS)
                {
                    _repository.Delete(employeeHSRecord);
                }

                if (await _repository.SaveChangesAsync())
                {
                    return Ok();
                }
            }

            catch (Exception)
            {
                // This 500 result is not returned, so an exception ends at BadRequest, as does a
                // save reported as failed.
                this.StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");
            }

            return BadRequest();
        }
    }
}
