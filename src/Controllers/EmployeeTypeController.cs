/*
 * Provides create, read, update and delete over HTTP for employee types, using the repository for
 * storage and AutoMapper between entities and view models. Create and update first compare the
 * incoming description with every stored type and answer 405 on an exact match, which keeps
 * descriptions distinct. Writes reach the database only through SaveChangesAsync, and a false
 * result falls through to 400. Reads are open to any caller, while create, update and delete are
 * limited by role.
 */
using System;
using WelteLin.Models;
using WelteLin.ViewModels;
using AutoMapper;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Rest.Api.V2010.Account.Conference;
using Twilio.Rest.Chat.V1.Service.User;
using Twilio.Types;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Syncfusion.XlsIO;
using Syncfusion.Drawing;
using Syncfusion.XlsIO.Implementation;
using System.Transactions;
using Microsoft.AspNetCore.Authorization;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeTypeController : ControllerBase
    {

        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public EmployeeTypeController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;

        }
        //Get All
        [HttpGet]
        public async Task<ActionResult<EmployeeTypeViewModel[]>> Get()
        {
            try
            {
                // Maps every stored type. Any exception, including one raised during mapping, is
                // answered with the same fixed 500 message.
                var results = await _repository.GetAllEmployeeTypesAsync();
                return _mapper.Map<EmployeeTypeViewModel[]>(results);
                
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "DataBase failure");
            }
        }

        //Get Single
        [HttpGet("{EmpTypeId}")]
        public async Task<ActionResult<EmployeeTypeViewModel>> Get(int EmpTypeId)
        {
            try
            {
                // A null lookup result is answered with 404 before mapping.
                var result = await _repository.GetEmployeeTypeAsync(EmpTypeId);
                if (result == null) return NotFound();
                return _mapper.Map<EmployeeTypeViewModel>(result);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        
        //Post
        [HttpPost]
        [Authorize(Roles = "Administrator,Director,Human Resource Manager")]
        public async Task<ActionResult<string>> Post(EmployeeTypeViewModel model)
        {
            try
            {
                // The duplicate check compares the mapped entity's description with each stored
                // one using ordinary string equality, so it is exact and case-sensitive:
                // "Contract" and "contract" both pass.
                var empType = _mapper.Map<EmployeeType>(model);
                var empTypes = await _repository.GetAllEmployeeTypesAsync();
                foreach (var item in empTypes)
                {
                    if (empType.EmpTypeDescription == item.EmpTypeDescription) {

                        // Nothing is added or saved when a duplicate is found.
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                _repository.Add(empType);

                // "Success" comes back with 201 only when the save reports true; otherwise control
                // reaches the BadRequest after the catch.
                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status201Created, "Success");
                }
                
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");
            }
            return BadRequest();
        }

        //Put
        [HttpPut("{ID}")]
        [Authorize(Roles = "Administrator")]
        public async Task<ActionResult<EmployeeTypeViewModel>> Put(int ID, EmployeeTypeViewModel model)
        {
            try
            {
                // The type must exist before anything else is checked; a missing id returns 404
                // with a message.
                var existingEmpType = await _repository.GetEmployeeTypeAsync(ID);
                if (existingEmpType == null) return NotFound("Could Not find Employee Type");
                // Every stored type is compared with the incoming description, the one with this
                // id included.
                var empTypes = await _repository.GetAllEmployeeTypesAsync();
                foreach (var item in empTypes)
                {
                    if (model.EmpTypeDescription == item.EmpTypeDescription)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }
                
                // Setting the id from the route first means any id the mapping copies onto the
                // tracked entity matches the route, not whatever the body carried.
                model.EmpTypeId = ID;

                // Maps into the existing tracked entity instead of creating a new one, so the
                // following save updates that row.
                _mapper.Map(model, existingEmpType);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");

                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");
            }
            return BadRequest();
        }

        //Delete
        [HttpDelete("{ID}")]
        [Authorize(Roles = "Administrator")]
        public async Task<IActionResult> Delete(int ID)
        {
            try
            {
                var existingEmpType = await _repository.GetEmployeeTypeAsync(ID);
                if (existingEmpType == null) { return NotFound(); }

                // The entity is only marked for removal here; it is deleted when the save below
                // runs.
                _repository.Delete(existingEmpType);

                if (await _repository.SaveChangesAsync())
                {
                    // A successful delete returns 202 with "Success".
                    return StatusCode(StatusCodes.Status202Accepted, "Success");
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
