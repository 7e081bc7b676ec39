/*
 * Provides REST endpoints to list, fetch, create, update and delete invoice types. It follows the
 * same pattern as the other type controllers: the repository loads and stores entities, AutoMapper
 * moves data between entity and view model, and writes are committed with SaveChangesAsync. Before
 * a create or update, every stored type is checked for an equal InvoiceTypeDescription. A save
 * that returns false yields 400, and any exception becomes 500 "Database Failure". None of the
 * actions here carries an Authorize attribute.
 */
using System;
using WelteLin.Models;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using WelteLin.ViewModels;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class InvoiceTypeController : ControllerBase
    {
        /// <summary>
        /// Repository used for every read, for the add and delete calls, and for committing
        /// changes.
        /// </summary>
        private readonly IRepository _repository;
        /// <summary>
        /// Maps InvoiceType entities to InvoiceTypeViewModel and back.
        /// </summary>
        private readonly IMapper _mapper;

        public InvoiceTypeController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }

        /// <summary>
        /// Returns all invoice types as view models; an empty store yields an empty array.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<InvoiceTypeViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllInvoiceTypesAsync();

                return _mapper.Map<InvoiceTypeViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// The route value names the id to load; a null result maps to 404.
        /// </summary>
        [HttpGet("{InvoiceTypeID}")]
        public async Task<ActionResult<InvoiceTypeViewModel>> Get(int InvoiceTypeID)
        {
            try
            {
                var result = await _repository.GetInvoiceType(InvoiceTypeID);

                //This is used when the repo isnt able to run the call
                if (result == null) return NotFound();
                    return _mapper.Map<InvoiceTypeViewModel>(result);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Creates a type only when no stored type has the same description.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult<string>> Post(InvoiceTypeViewModel model)
        {
            try
            {
                var invoiceType = _mapper.Map<InvoiceType>(model);

                // Descriptions are compared with string ==, so "Credit" and "credit" count as
                // different, and only an exact match returns 405.
                var invoiceTypes = await _repository.GetAllInvoiceTypesAsync();
                foreach (InvoiceType item in invoiceTypes)
                {
                    if (invoiceType.InvoiceTypeDescription == item.InvoiceTypeDescription)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                _repository.Add(invoiceType);

                // When SaveChangesAsync returns false, the method falls past this block and
                // answers 400.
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
        /// Updates the type at the route id with the body's values, after the same duplicate
        /// description check used by create.
        /// </summary>
        [HttpPut("{InvoiceTypeID}")]
        public async Task<ActionResult<InvoiceTypeViewModel>> Put(int InvoiceTypeID, InvoiceTypeViewModel model)
        {
            try
            {
                var existingInvoiceType = await _repository.GetInvoiceType(InvoiceTypeID);
                // The not-found check comes first, so a missing id never reaches the duplicate
                // scan.
                if (existingInvoiceType == null) return NotFound("Could not find skill");

                var invoiceTypes = await _repository.GetAllInvoiceTypesAsync();
                foreach (InvoiceType item in invoiceTypes)
                {
                    if (model.InvoiceTypeDescription == item.InvoiceTypeDescription)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                // The route id overrides any id in the body before the body is mapped onto the
                // loaded entity.
                model.InvoiceTypeId = InvoiceTypeID;
                // Writes the model's values into the already-loaded entity rather than creating a
                // new one.
                _mapper.Map(model, existingInvoiceType);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

            return BadRequest();
        }

        /// <summary>
        /// Loads the type first so that a missing id returns 404 instead of calling Delete with
        /// null.
        /// </summary>
        [HttpDelete("{InvoiceTypeID}")]
        public async Task<IActionResult> Delete(int InvoiceTypeID)
        {
            try
            {
                var existingInvoiceType = await _repository.GetInvoiceType(InvoiceTypeID);
                if(existingInvoiceType == null)
                {
                    return NotFound();
                }

                _repository.Delete(existingInvoiceType);

                if(await _repository.SaveChangesAsync())
                {
                    // 202 with "Success" means the delete was committed.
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
