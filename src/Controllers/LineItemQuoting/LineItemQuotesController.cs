/*
 * Serves two read-only GET endpoints under api/LineItemQuotes, both keyed by client quote ID. The
 * first returns the quote's line items as an array of view models. The second returns the quote
 * document as a single view model. Each one awaits an IRepository query, maps the result with
 * AutoMapper, and turns any exception into a 500.
 */
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using WelteLin.ViewModels.Quoting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using System;
using System.Threading.Tasks;

namespace WelteLin.Controllers.LineItemQuoting
{
    [Route("api/[controller]")]
    [ApiController]
    public class LineItemQuotesController : ControllerBase
    {
        private readonly AppDBContext _appDbContext;
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        public LineItemQuotesController(AppDBContext appDbContext, IRepository repository, IMapper mapper)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet("{ClientQuoteId}")]

        public async Task<ActionResult<AllQuoteLineItemsViewModel[]>> Get(int ClientQuoteId)
        {
            try
            {

                var results = await _repository.GetQuotesLinesItems(ClientQuoteId);

                // The mapped array converts implicitly to the ActionResult, so it is sent as the
                // 200 response body.
                return _mapper.Map<AllQuoteLineItemsViewModel[]>(results);

            }
            catch (Exception e) //return any errors that could have occured.
            {

                // The exception's message text becomes the body of the 500 response.
                return StatusCode(500, e.Message);
            }

        }

        //Get the client quote details.
        [HttpGet]
        [Route("GetQuoteDetails/{ClientQuoteId}")]

        public async Task<ActionResult<ClientQuoteViewModel>> getQuoteDetails(int ClientQuoteId)
        {
            try
            {

                var results = await _repository.GetQuoteDocumentAsync(ClientQuoteId);

                // The same mapping step as Get, but producing a single ClientQuoteViewModel.
                return _mapper.Map<ClientQuoteViewModel>(results);

            }
            catch (Exception e) //return any errors that could have occured.
            {

                return StatusCode(500, e.Message);
            }

        }

    }
}
