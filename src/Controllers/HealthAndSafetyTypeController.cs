/*
 * Exposes REST endpoints to list, fetch, create, rename and delete health and safety types. Each
 * action calls the injected repository and uses AutoMapper to convert between entities and view
 * models. Create and update first scan every stored type for a matching HsType before changing
 * anything. A save that reports no success falls through to 400, and any exception inside an
 * action becomes 500 with the text "Database Failure". Write actions require one of the listed
 * roles, while the two GET actions carry no Authorize attribute here.
 */
using System;
using WelteLin.Models;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using WelteLin.ViewModels;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class HealthAndSafetyTypeController : ControllerBase
    {
        /// <summary>
        /// Supplies every lookup, the add and delete calls, and the SaveChangesAsync that commits
        /// them.
        /// </summary>
        private readonly IRepository _repository;
        /// <summary>
        /// Converts entities to view models for responses, and view models back into entities for
        /// writes.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Both dependencies come from dependency injection, and every action uses both.
        /// </summary>
        public HealthAndSafetyTypeController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }

        /// <summary>
        /// Maps the whole collection to an array; an empty store gives an empty array rather than
        /// 404.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<HealthAndSafetyTypeViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllHealthAndSafetyTypesAsync();

                return _mapper.Map<HealthAndSafetyTypeViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// A null result from the repository becomes 404, and a thrown exception becomes 500.
        /// </summary>
        [HttpGet("{HSTypeID}")]
        public async Task<ActionResult<HealthAndSafetyTypeViewModel>> Get(int HSTypeID)
        {
            try
            {
                var result = await _repository.GetHealthAndSafetyTypeAsync(HSTypeID);

                //This is used when the repo isnt able to run the call
                if (result == null) return NotFound();

                return _mapper.Map<HealthAndSafetyTypeViewModel>(result);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Only callers holding one of the roles in the attribute's comma-separated list may create
        /// a type.
        /// </summary>
        [HttpPost]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer")]
        public async Task<ActionResult<string>> Post(HealthAndSafetyTypeViewModel model)
        {
            try
            {
                var HSType = _mapper.Map<HealthAndSafetyType>(model);

                // The duplicate test uses string ==, which is ordinal and case-sensitive, so
                // "Fire" is rejected when "Fire" exists but "fire" is accepted. A match returns
                // 405 before anything is added.
                var hsTypes = await _repository.GetAllHealthAndSafetyTypesAsync();
                foreach (HealthAndSafetyType item in hsTypes)
                {
                    if (HSType.HsType == item.HsType)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                _repository.Add(HSType);

                // SaveChangesAsync reports success as a bool; false skips the 201 and reaches the
                // BadRequest at the end.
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

        /// <summary>
        /// Replaces the fields of an existing type, selected by the route id, with those of the
        /// body.
        /// </summary>
        [HttpPut("{HSTypeID}")]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer")]
        public async Task<ActionResult<HealthAndSafetyTypeViewModel>> Put(int HSTypeID, HealthAndSafetyTypeViewModel model)
        {
            try
            {
                var existingHSType = await _repository.GetHealthAndSafetyTypeAsync(HSTypeID);
                // The lookup runs before the duplicate scan, so an unknown id answers 404 without
                // loading the whole list.
                if (existingHSType == null) return NotFound("Could not find skill");

                var hsTypes = await _repository.GetAllHealthAndSafetyTypesAsync();
                foreach (HealthAndSafetyType item in hsTypes)
                {
                    if (model.HsType == item.HsType)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                // Copying the route id into the model means the values mapped onto the entity
                // carry that id rather than any id sent in the body.
                model.HstypeId = HSTypeID;
                // Mapping into the loaded instance updates it in place, and the save below is what
                // stores those changes.
                _mapper.Map(model, existingHSType);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }
            }catch(Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

            return BadRequest();
        }

        /// <summary>
        /// A successful delete answers 202 with "Success"; an unknown id gives 404.
        /// </summary>
        [HttpDelete("{HSTypeID}")]
        [Authorize(Roles = "Administrator,Director, Health and Safety Officer")]
        public async Task<IActionResult> Delete(int HSTypeID)
        {
            try
            {
                var existingHSType = await _repository.GetHealthAndSafetyTypeAsync(HSTypeID);
                if(existingHSType == null)
                {
                    return NotFound();
                }

                _repository.Delete(existingHSType);

                if(await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status202Accepted, "Success");
                }
            }
            catch(Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            return BadRequest();
        }
    }
}
