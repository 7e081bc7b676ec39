/*
 * Exposes supplier records over HTTP under api/Suppliers: listing, fetching one by id, creating,
 * updating and deleting. Each action reads and writes through the injected repository and uses
 * AutoMapper to convert between the stored Supplier entity and SupplierViewModel. Create and
 * update scan every stored supplier and refuse with 405 when the name or VAT number would collide
 * with another record. Writes are staged on the repository and committed by SaveChangesAsync; a
 * false result from it falls through to 400, and any exception becomes a 500.
 */
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels.SupplierViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace WelteLin.Controllers.SupplierControllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class SuppliersController : ControllerBase
    {
        private readonly IRepository _supplierRepository;
        private readonly IMapper _mapper;

        public SuppliersController(IRepository supplierRepository, IMapper mapper)
        {
            _supplierRepository = supplierRepository;
            _mapper = mapper;
        }

        [HttpGet]
        [Route("getSuppliers")]
        public async Task<ActionResult<SupplierViewModel[]>> Get()
        {
            try
            {
                // Routed as api/Suppliers/getSuppliers; every stored supplier is fetched and
                // mapped to an array in one step, with no paging or filtering.
                var results = await _supplierRepository.GetAllSuppliersAsync();

                return _mapper.Map<SupplierViewModel[]>(results);
            }
            catch (Exception)
            {
                // The exception detail is dropped here, unlike the single-supplier Get, which
                // returns e.Message in its 500.
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

        }

        [HttpGet("{SupplierId}")]
        public async Task<ActionResult<SupplierViewModel>> Get(int SupplierId)
        {
            try
            {
                var result = await _supplierRepository.GetSupplierAsync(SupplierId);
                // A missing id is the only case that gives 404; a failing lookup is reported
                // through the catch as a 500.
                if (result == null) return NotFound();

                return _mapper.Map<SupplierViewModel>(result);
            }
            catch (Exception e)
            {

                return this.StatusCode(StatusCodes.Status500InternalServerError, e.Message);
            }
        }

        [HttpPost]
        public async Task<ActionResult<SupplierViewModel>> Post(SupplierViewModel model)
        {
            try
            {
                // Mapped first so the duplicate check compares the entity's values; matching is
                // exact string equality, so a difference in case or spacing counts as a distinct
                // supplier.
                var supplier = _mapper.Map<Supplier>(model);
                foreach (var item in await _supplierRepository.GetAllSuppliersAsync())
                {
                    // Either field matching is enough: a new supplier with a fresh name but an
                    // existing VAT number is refused with 405, and nothing is added.
                    if (supplier.SupplierName == item.SupplierName || supplier.SupplierVatNo == item.SupplierVatNo)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                _supplierRepository.Add(supplier);
                // Only a true result means the insert was saved; false skips to the 400 at the
                // end.
                if (await _supplierRepository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status201Created);
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

            return BadRequest();
        }

        [HttpPut("{SupplierId}")]
        public async Task<ActionResult<SupplierViewModel>> Put(int SupplierId, SupplierViewModel model)
        {
            try
            {
                var existingSupplier = await _supplierRepository.GetSupplierAsync(SupplierId);
                // Set before mapping so the route id overrides any id sent in the body and the
                // entity keeps its key.
                model.SupplierId = SupplierId;
                if (existingSupplier == null) return this.NotFound("Could not find skill");
                // When neither name nor VAT number changes, every other supplier is checked for
                // both fields; the record itself is skipped by id, so re-saving it unchanged is
                // allowed.
                if (model.SupplierName == existingSupplier.SupplierName && model.SupplierVatNo == existingSupplier.SupplierVatNo)
                {
                    foreach (var item in await _supplierRepository.GetAllSuppliersAsync())
                    {
                        if (item.SupplierId != SupplierId && (model.SupplierName == item.SupplierName || model.SupplierVatNo == item.SupplierVatNo))
                        {
                            return StatusCode(StatusCodes.Status405MethodNotAllowed);
                        }
                    }
                }
                else
                {
                    // Here at least one field changed. A field still equal to its stored value is
                    // passed over with continue, which also skips the remaining check for that
                    // item; only a changed field equal to another record's value gives 405.
                    // Example: stored A/V1, body B/V1; an item named B returns 405, while an item
                    // with VAT V1 is passed over because V1 is unchanged.
                    foreach (var item in await _supplierRepository.GetAllSuppliersAsync())
                    {
                        if (model.SupplierName == item.SupplierName)
                        {
                            if (model.SupplierName == existingSupplier.SupplierName)
                            {
                                continue;
                            }
                            else
                            {
                                return StatusCode(StatusCodes.Status405MethodNotAllowed);
                            }
                        }
                        if (model.SupplierVatNo == item.SupplierVatNo)
                        {
                            if (model.SupplierVatNo == existingSupplier.SupplierVatNo)
                            {
                                continue;
                            }
                            else
                            {
                                return StatusCode(StatusCodes.Status405MethodNotAllowed);
                            }
                        }
                    }
                }

                // Copies the view model onto the fetched entity in place instead of creating a new
                // object; the save that follows is what commits it.
                _mapper.Map(model, existingSupplier);

                if (await _supplierRepository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }

            }
            catch (Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database failure");
            }
            return BadRequest();
        }

        [HttpDelete("{SupplierId}")]
        public async Task<IActionResult> Delete(int SupplierId)
        {
            try
            {

                var existingSupplier = await _supplierRepository.GetSupplierAsync(SupplierId);
                if (existingSupplier == null)
                {
                    return NotFound();
                }

                // The 404 check above means Delete only ever receives an existing entity; a
                // committed delete answers 202 with a text body.
                _supplierRepository.Delete(existingSupplier);


                if (await _supplierRepository.SaveChangesAsync())
                {
                    return this.StatusCode(StatusCodes.Status202Accepted, "Success");
                }
            }
            catch (Exception)
            {
                return this.StatusCode(StatusCodes.Status500InternalServerError, "Database failure");
            }

            return BadRequest();
        }
    }
}
