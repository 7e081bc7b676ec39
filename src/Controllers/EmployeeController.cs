/*
 * Serves employee records under api/Employee through IRepository. Entities are mapped to
 * EmployeeDetailsViewModel for the list and to EmployeeViewModel for single records. Reads carry
 * no role restriction, while create, delete and update need the Administrator, Director or Human
 * Resource Manager role. Creation first scans all employees for a matching EmpIdnumber and answers
 * 409 on a match; update and delete load the employee by ID and answer 404 when it is absent.
 */
using System;
using System.Threading.Tasks;
using WelteLin.Models;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Authorization;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeController : ControllerBase
    {
        //Data object
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        //DI
        public EmployeeController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }


        [HttpGet]
        public async Task<ActionResult<EmployeeDetailsViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllEmployeesAsync();
                return _mapper.Map<EmployeeDetailsViewModel[]>(results);
            }

            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        
        [HttpGet("{EmployeeID}")]
        public async Task<ActionResult<EmployeeViewModel>> Get(int EmployeeID)
        {
            try
            {
                // Single reads use GetAllEmployeeDetails, whereas delete and update load through
                // GetEmployeeAsync.
                var result = await _repository.GetAllEmployeeDetails(EmployeeID);
                if (result == null)              
                    return NotFound();

                return _mapper.Map<EmployeeViewModel>(result);

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
                
        [HttpPost]
        [Authorize(Roles = "Administrator,Director,Human Resource Manager")]
        public async Task<ActionResult<string>> Post(EmployeeViewModel model)
        {
            try
            {
                // The whole employee list is loaded and scanned in memory, so the cost grows with
                // the number of employees.
                var employees = await _repository.GetAllEmployeesAsync();
                
                foreach (var existingEmployee in employees)
                {
                    //Test Passport & D.L Number
                    if (model.EmpIdnumber == existingEmployee.EmpIdnumber)
                    {
                        // An equal EmpIdnumber, compared with ==, stops the insert with 409 before
                        // anything is mapped or added.
                        return StatusCode(StatusCodes.Status409Conflict);
                    }
                }

                var employee = _mapper.Map<Employee>(model);

                _repository.Add(employee);
                if (await _repository.SaveChangesAsync())
                {
                    // Returns the entity's EmployeeId as it stands after the save.
                    return employee.EmployeeId.ToString();                        
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            return BadRequest();
        }

        [HttpDelete("{ID}")]
        [Authorize(Roles = "Administrator,Director,Human Resource Manager")]
        public async Task<IActionResult> Delete(int ID)
        {
            try
            {
                //Find if the employee exist
                var existingEmp = await _repository.GetEmployeeAsync(ID);
                if (existingEmp == null)
                {
                    return NotFound();
                }

                _repository.Delete(existingEmp);
                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status202Accepted);
                }
            }

            catch (Exception)
            {
                // This StatusCode result is discarded, so an exception, like a failed save, ends
                // in the BadRequest below.
                this.StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");
            }

            return BadRequest();
        }

        [HttpPut("{empID}")]
        [Authorize(Roles = "Administrator,Director,Human Resource Manager")]
        public async Task<ActionResult<EmployeeViewModel>> Put(int empID, EmployeeViewModel model)
        {
            try
            {
                var existingEmp = await _repository.GetEmployeeAsync(empID);

                if (existingEmp == null) return this.NotFound("Could not find skill");

                // The route ID overrides the body's ID; unlike Post, no EmpIdnumber uniqueness
                // check is made here.
                model.EmployeeId = empID;
                
                _mapper.Map(model, existingEmp);


                // On success the updated entity is mapped back and returned; otherwise the request
                // ends in BadRequest.
                if (await _repository.SaveChangesAsync())
                {
                    return _mapper.Map<EmployeeViewModel>(existingEmp);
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
