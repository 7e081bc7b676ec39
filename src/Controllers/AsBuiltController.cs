/*
 * Exposes create, read, update and delete actions for as-built records under api/AsBuilt, each
 * limited to the same list of roles. Every action goes through the repository and maps between
 * entities and view models with AutoMapper. Database or mapping exceptions are reported as a 500
 * with a fixed message. A write succeeds only when SaveChangesAsync reports true; otherwise the
 * action falls through to a 400.
 */
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AsBuiltController : Controller
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public AsBuiltController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }

        #region "Get single and all as-built records"
        // GET: api/<controller>
        [HttpGet]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer, Operations Manager")]
        public async Task<ActionResult<AsBuiltDetailsViewModel[]>> Get()
        {
            try
            {
                // The list action maps to the details view model, while the single-record action
                // maps to AsBuiltViewModel.
                var results = await _repository.GetAllAsBuiltAsync();

                return _mapper.Map<AsBuiltDetailsViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");

            }
        }

        //Get single as-built record by AsBuiltID
        [HttpGet("{AsBuiltID}")]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer, Operations Manager")]
        public async Task<ActionResult<AsBuiltViewModel>> Get(int AsBuiltID)
        {
            try
            {

                var result = await _repository.GetAllAsBuiltDetails(AsBuiltID);
                // A null result from the repository gives a 404 before any mapping is attempted.
                if (result == null) return NotFound();
                return _mapper.Map<AsBuiltViewModel>(result);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");

            }
        }

        #endregion


        [HttpPost]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer, Operations Manager")]
        public async Task<ActionResult<string>> Post(AsBuiltViewModel model)
        {
            try
            {

                var employee = _mapper.Map<AsBuilt>(model);

                _repository.Add<AsBuilt>(employee);



                if (await _repository.SaveChangesAsync())

                {
                    
                    // The new record's id, read from the entity after saving, is returned as the
                    // response text.
                    return employee.AsBuiltId.ToString();
                }

            }

            catch (Exception)

            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");

            }


            return BadRequest();
        }


        [HttpDelete("{ID}")]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer, Operations Manager")]
        public async Task<IActionResult> Delete(int ID)
        {
            try
            {

                // The record is looked up first so a missing id gives a 404 rather than a failed
                // delete.
                var existingEmp = await _repository.GetAsBuiltAsync(ID);

                if (existingEmp == null)
                {
                    return NotFound();
                }

                        _repository.Delete(existingEmp);



                        if (await _repository.SaveChangesAsync())

                        {



                            return Ok();
                        }

            }

            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "DataBase Failure");

            }


            return BadRequest();



        }


        [HttpPut("{AsBuiltId}")]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer, Operations Manager")]

        public async Task<ActionResult<AsBuiltViewModel>> Put(int AsBuiltID, AsBuiltViewModel model)
        {
            try
            {
                var existingAsBuilt = await _repository.GetAsBuiltDetailsAsync(AsBuiltID);
                // The route id overrides any id in the body before mapping, so the update always
                // targets the record that was looked up.
                model.AsBuiltId = AsBuiltID;
                if (existingAsBuilt == null) return NotFound("Could not find skill");

                // Mapping onto the loaded entity changes its values in place, and the save below
                // then writes them.
                _mapper.Map(model, existingAsBuilt);

                // When the save reports false, the action falls through to a 400.
                if (await _repository.SaveChangesAsync())
                {
                    return _mapper.Map<AsBuiltViewModel>(existingAsBuilt);
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database failure");
            }
            return BadRequest();
        }

       
    }
}
