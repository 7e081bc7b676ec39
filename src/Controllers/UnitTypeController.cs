/*
 * Serves create, read, update and delete endpoints for unit types under api/UnitType, reading and
 * writing through an injected repository and converting between entities and view models with
 * AutoMapper. Every action wraps its work in a try block and turns any exception into a 500 with a
 * fixed message. Writes are staged first (Add, Delete, or mapping onto the fetched entity) and
 * persisted only by SaveChangesAsync. A false save result falls through to BadRequest.
 */
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class UnitTypeController : ControllerBase
    {
        /// <summary>
        /// Shared data access for all actions; changes staged through it are written only when
        /// SaveChangesAsync runs.
        /// </summary>
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public UnitTypeController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }
        [HttpGet]
        public async Task<ActionResult<UnitTypeViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllUnitTypes();
                // Maps the whole entity list to an array of view models; an empty store yields an
                // empty array.
                return _mapper.Map<UnitTypeViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpGet("{UnitTypeID}")]
        public async Task<ActionResult<UnitTypeViewModel>> Get(int UnitTypeID)
        {
            try
            {
                var result = await _repository.GetUnitType(UnitTypeID);

                // A missing id gives 404 instead of a mapped null.
                if (result == null) return NotFound();

                return _mapper.Map<UnitTypeViewModel>(result);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        [HttpPost]
        public async Task<ActionResult<string>> Post(UnitTypeViewModel model)
        {
            try
            {
                var unitType = _mapper.Map<UnitType>(model);
                var unitTypes = await _repository.GetAllUnitTypes();
                // Rejects the new unit with 405 when any stored unit type has the same UnitName;
                // the check is exact string equality, so "Kg" and "kg" count as different names.
                foreach (var t in unitTypes)
                {
                    if (unitType.UnitName == t.UnitName)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }
                _repository.Add(unitType);    

                // A false save result leaves the try block and reaches the BadRequest at the end.
                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status201Created, "Success");
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

            return BadRequest();
        }

        [HttpPut("{UnitTypeID}")]
        public async Task<ActionResult<UnitTypeViewModel>> Put(int UnitTypeID, UnitTypeViewModel model)
        {
            try
            {
                var existingUnit = await _repository.GetUnitType(UnitTypeID);
                // An unknown id stops here with 404 before the name check runs.
                if (existingUnit == null) return NotFound("Could not find skill");

                var unitTypes = await _repository.GetAllUnitTypes();
                // Compares the submitted name with every stored unit type and answers 405 on any
                // exact match.
                foreach (var t in unitTypes)
                {
                    if (model.UnitName == t.UnitName)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }
                // Puts the route id on the model, so any id the mapping copies onto existingUnit
                // comes from the URL, not the body.
                model.UnitTypeId = UnitTypeID;
                // Maps into the fetched instance rather than creating a new one, so the save below
                // writes that record's changed fields.
                _mapper.Map(model, existingUnit);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }

            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database failure");
            }

            return BadRequest();
        }

        [HttpDelete("{UnitTypeID}")]
        public async Task<IActionResult> Delete(int UnitTypeID)
        {
            try
            {
                var existingUnit = await _repository.GetUnitType(UnitTypeID);

                // Unknown ids give 404 and nothing is staged for deletion.
                if (existingUnit == null)
                {
                    return NotFound();
                }

                _repository.Delete(existingUnit);

                if (await _repository.SaveChangesAsync())
                {
                    // A successful delete answers 202 with a message body.
                    return StatusCode(StatusCodes.Status202Accepted, "Success");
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
