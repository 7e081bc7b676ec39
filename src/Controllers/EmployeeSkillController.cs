/*
 * Serves employee-skill records over HTTP. Each action calls the repository, maps entities to or
 * from view models with AutoMapper, and turns any exception into a 500 response. Writes are queued
 * with the repository's Add or Delete and take effect only when SaveChangesAsync reports true;
 * when it reports false the action leaves the try block and returns 400.
 */
using System;
using System.Threading.Tasks;
using WelteLin.Models;
using WelteLin.ViewModels;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeSkillController : ControllerBase
    {
        private readonly AppDBContext _appDbContext;
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public EmployeeSkillController(AppDBContext appDbContext, IRepository repository, IMapper mapper)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet]
        public async Task<ActionResult<EmployeeSkillViewModel[]>> Get()
        {
             try
            {
                // Every employee-skill record is mapped to the array view model. The 500 body here
                // is fixed text, while the single-employee GET appends the exception message.
                var results = await _repository.GetAllEmployeeSkills();
                return _mapper.Map<EmployeeSkillViewModel[]>(results);
                
            }
            catch (Exception)
            {
                 return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");   
            }
        }

        [HttpGet("{EmpId}")]
        public async Task<ActionResult<EmpSkillDetailsViewModel[]>> Get(int EmpId)
        {
             try
            {
                // Fetches all skill records for one employee id. A null result gives 404, but an
                // empty collection is still mapped and returned as an empty array.
                var result = await _repository.GetEmployeeSkills(EmpId);
                if (result == null) return NotFound();
                return _mapper.Map<EmpSkillDetailsViewModel[]>(result);
            }
            catch (Exception e)
            {
                 return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + e.Message);   
            }
        }

        [HttpPost]
        public async Task<ActionResult<string>> Post(EmployeeSkillViewModel model)
        {
             try
            {
                // The posted model becomes a new entity. "Success" is returned only if the save
                // reports true; otherwise control falls through to the BadRequest after the catch.
                var employeeSkill = _mapper.Map<EmployeeSkill>(model);

                _repository.Add(employeeSkill);

                if (await _repository.SaveChangesAsync())
                {
                    return "Success";
                }
                
            }
            catch (Exception e)
            {
                 return StatusCode(StatusCodes.Status500InternalServerError, e.Message);   
            }
            return BadRequest();
        }

        
        [HttpDelete("{ID}")]
        public async Task<IActionResult> Delete(int ID)
        {
             try
            {
                // Uses the same per-employee lookup as the single GET, so every skill record
                // returned for this id is deleted in one save, not a single row.
                var empSkills = await _repository.GetEmployeeSkills(ID);
                if (empSkills == null) { return NotFound(); }

                foreach (var empSkill in empSkills)
                {
                    _repository.Delete(empSkill);
                }

                // If the save reports false, control falls through to the BadRequest below.
                if (await _repository.SaveChangesAsync())
                {
                    return Ok();
                }
            }
            catch (Exception)
            {
                 return StatusCode(StatusCodes.Status500InternalServerError,"DataBase Failure");   
            }
            return BadRequest();
        }
    }
}
