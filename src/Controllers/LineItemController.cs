/*
 * Serves CRUD endpoints for line items. Reads go through the repository and are mapped to view
 * models, and a separate price projection is used for the list. Create rejects a line item whose
 * vendor material number or SAP material id already exists. Update compares the edit against every
 * stored item, but lets a value through when it is unchanged from the item being edited. Every
 * action maps exceptions to 500 "Database Failure", and a save returning false falls through to
 * 400.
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
    public class LineItemController : ControllerBase
    {
        private readonly AppDBContext _appDbContext;
        /// <summary>
        /// Repository used for every line item query, for the add and delete calls, and for
        /// SaveChangesAsync.
        /// </summary>
        private readonly IRepository _repository;
        /// <summary>
        /// Maps line items to LineItemViewModel and price views, and maps the create and edit
        /// models back onto entities.
        /// </summary>
        private readonly IMapper _mapper;

        public LineItemController(AppDBContext appDbContext, IRepository repository, IMapper mapper)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }


        /// <summary>
        /// Lists line items through the repository's price query, mapped to
        /// GetLineItemPricesViewModel, so its shape differs from the single-item GET.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<GetLineItemPricesViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllLineItemPrices();

                return _mapper.Map<GetLineItemPricesViewModel[]>(results);
            }
            catch (Exception) {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure"); 
            }
        }

        /// <summary>
        /// Returns one line item as LineItemViewModel, or 404 when the repository gives null.
        /// </summary>
        [HttpGet("{LineItemID}")]
        public async Task<ActionResult<LineItemViewModel>> Get(int LineItemID)
        {
            try
            {
                var result = await _repository.GetLineItemAsync(LineItemID);

                //This is used when the repo isnt able to run the call
                if (result == null) return NotFound();

                return _mapper.Map<LineItemViewModel>(result);
            }
            catch (Exception)
            {
                 return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Adds a line item after the uniqueness scan and returns its id once saved.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult<string>> Post(LineItemViewModel model)
        {
            try
            {
                var lineItem = _mapper.Map<LineItem>(model);
                var lineItems = await _repository.GetAllLineItemsAsync();
                
                foreach(LineItem item in lineItems)
                {
                    // Either field matching any stored item is enough to reject. For example, a
                    // new item with vendor number "A1" and a fresh SAP id still gets 405 if some
                    // stored item uses "A1".
                    if(lineItem.VendorMaterialNumber == item.VendorMaterialNumber
                        || lineItem.SapMaterialId == item.SapMaterialId
                        )
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed);
                    }
                }

                _repository.Add(lineItem);

                if (await _repository.SaveChangesAsync())
                {
                    // LineItemId is read after the save returns, and the response is 200 OK with
                    // the id as a string in its value field.
                    return Ok(new { value = lineItem.LineItemId.ToString(), code = StatusCode(StatusCodes.Status201Created) });
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

            return BadRequest();
        }
        /// <summary>
        /// Edits an existing line item using EditLineItemViewModel. The scan below runs only when
        /// the SAP id, vendor number or name differ from the stored values.
        /// </summary>
        [HttpPut("{LineItemID}")]
        public async Task<ActionResult<LineItemViewModel>> Put(int LineItemID, EditLineItemViewModel model)
        {
            try
            {
                var existingLineItem = await _repository.GetLineItemAsync(LineItemID);
                if (existingLineItem == null) return NotFound("Could not find skill");

                ///This rules out that the user has kept the values the same
                if (model.SapMaterialId == existingLineItem.SapMaterialId
                    && model.VendorMaterialNumber == existingLineItem.VendorMaterialNumber
                    && model.LineItemName == existingLineItem.LineItemName)
                { }
                else
                {
                    //This fixes the fact of the users wanting to give a new name taken by another user.
                    var lineItems = await _repository.GetAllLineItemsAsync();
                    
                    // Each stored item is tested for vendor number, then SAP id, then name, and
                    // the first field that matches decides that item. A match passes only when
                    // that field is unchanged from the item being edited.
                    foreach(LineItem item in lineItems)
                    {
                        ///This checks that the user is not changing the number to a number that already exist in our database
                        if(model.VendorMaterialNumber == item.VendorMaterialNumber)
                        {
                            // A matching vendor number that equals the edited item's own value is
                            // allowed, which also covers the edited item itself appearing in the
                            // list.
                            if (model.VendorMaterialNumber == existingLineItem.VendorMaterialNumber)
                            {
                                continue;
                            }
                            else
                            {
                                // Example: editing an item from vendor number "B2" to "C3" while
                                // another item already holds "C3" ends here with 405.
                                return StatusCode(StatusCodes.Status405MethodNotAllowed);

                            }
                        }
                        else if (model.SapMaterialId == item.SapMaterialId)///This checks that the user is not changing the number to a number that already exist in our database
                        {
                            // This branch runs only when the vendor numbers differed, so a SAP id
                            // clash is checked only against items with a different vendor number.
                            if(model.SapMaterialId == existingLineItem.SapMaterialId)
                            {
                                continue;
                            }
                            else
                            {
                                // A different item already holds the new SAP id, so the edit is
                                // refused with 405.
                                return StatusCode(StatusCodes.Status405MethodNotAllowed);
                            }
                        }
                        else if (model.LineItemName == item.LineItemName)
                        {
                            // Name clashes are checked last; keeping the current name passes, and
                            // taking another item's name returns 405.
                            if (model.LineItemName == existingLineItem.LineItemName)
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

                // Copies the edit model onto the loaded entity in place; the save below commits
                // it.
                _mapper.Map(model, existingLineItem);
                

                // SaveChangesAsync returning false skips the 200 and ends in BadRequest.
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
        /// Looks up the line item by route id, deletes it and commits, answering 202 on success.
        /// </summary>
        [HttpDelete("{LineItemID}")]
        public async Task<IActionResult> Delete(int LineItemID)
        {
            try
            {
                var existingLineItem = await _repository.GetLineItemAsync(LineItemID);
                if(existingLineItem == null)
                {
                    return NotFound();
                }

                _repository.Delete(existingLineItem);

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
