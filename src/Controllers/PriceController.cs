/*
 * Exposes price records over HTTP: GET reads all prices from the repository and maps them to view
 * models, while POST maps a posted view model to a Price, stages it and then saves. Each action
 * returns a 500 response when an exception is thrown.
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
    public class PriceController : ControllerBase
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public PriceController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet]
        public async Task<ActionResult<PriceViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllPricesAsync();
                return _mapper.Map<PriceViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        [HttpPost]
        public async Task<ActionResult<string>> Post(PriceViewModel model)
        {
            try
            {
                var price = _mapper.Map<Price>(model);
                // Assigned after mapping so the stored price always carries the posted line item
                // id, whatever the mapping configuration copies.
                price.LineItemId = model.LineItemId;
                _repository.Add(price);

                // Add only stages the entity; success depends on this save, and a false result
                // falls through to the 400 response below.
                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status201Created);
                }
            }
            catch (Exception ex)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, ex.Message);
            }

            return BadRequest();
        }

    }
}
