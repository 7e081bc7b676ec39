/*
 * Exposes read and confirm endpoints for client quotes. It loads quotes through the repository and
 * uses AutoMapper to turn entities into view models on reads, and view models back onto tracked
 * entities on the confirm write. Every action catches any exception and answers 500 with "Database
 * Failure".
 */
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.Session;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.UserSecrets;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Cors;
using AutoMapper;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.AspNetCore.Authorization;
using Microsoft.IdentityModel.Tokens;
using System.Security.Claims;
using EmailService;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;
using WelteLin;

namespace WelteLin.Controllers
{
    /// <summary>
    /// The [controller] token resolves to the class name without its suffix, so these actions sit
    /// under api/Quotes.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class QuotesController : ControllerBase
    {
        /// <summary>
        /// Repository used for every query and for saving changes made to the entities it returns.
        /// </summary>
        private readonly IRepository _repository;

        /// <summary>
        /// Maps entities to view models for responses, and maps a view model onto a loaded entity
        /// when confirming.
        /// </summary>
        private readonly IMapper _mapper;

        public QuotesController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }

        /// <summary>
        /// Returns every client quote, mapped to an array of view models; an empty store gives an
        /// empty array.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult<ReadClientQuotesViewModel[]>> Get()
        {
            try
            {
                var results = await _repository.GetAllClientQuotesAsync();
                return _mapper.Map<ReadClientQuotesViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Returns every quote of one project, such as api/Quotes/5 for project 5.
        /// </summary>
        [HttpGet("{projectId}")]
        public async Task<ActionResult<ReadClientQuotesViewModel[]>> Get(int projectId)
        {
            try
            {       
                var results = await _repository.GetAllPreviousProjectQuotes(projectId);

                return _mapper.Map<ReadClientQuotesViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Returns the project's accepted quote as a single view model, reached at
        /// api/Quotes/GetConfirmed/{projectId}.
        /// </summary>
        [HttpGet]
        [Route("GetConfirmed/{projectId}")]
        public async Task<ActionResult<ClientQuoteViewModel>> GetConfirmedQuotes(int projectId)
        {
            try
            {
                var results = await _repository.getAcceptedProjectQuote(projectId);       

                return _mapper.Map<ClientQuoteViewModel>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

        /// <summary>
        /// Marks one quote as accepted, but only while no quote of the same project is already
        /// accepted. That includes this quote, so confirming it twice gives 405.
        /// </summary>
        [HttpPut]
        [Route("ConfirmQuote/{ClientQuoteId}")]
        public async Task<ActionResult<ClientQuoteViewModel>> Put(int ClientQuoteId)
        {
            try
            {  
                var quoteResult = await _repository.GetQuoteDocumentAsync(ClientQuoteId);                                        
                if (quoteResult == null) return NotFound();

                // The view model copies the stored quote's values, forces QuoteAccepted to true
                // and ClientQuoteNumber to 0.
                var updatedModel = new ClientQuoteViewModel() ;

                updatedModel.ClientQuoteId = ClientQuoteId;
                updatedModel.ProjectId = quoteResult.ProjectId;
                updatedModel.ClientQuoteNumber = 0;
                updatedModel.ClientQuoteDate = quoteResult.ClientQuoteDate;
                updatedModel.QuoteAccepted = true;
                updatedModel.ClientQuote1 = quoteResult.ClientQuote1;


                // Value throws if the quote has no project, and the catch turns that into 500.
                var allQuoteResult = await _repository.GetAllPreviousProjectQuotes(updatedModel.ProjectId.Value);

                foreach (ClientQuote quote in allQuoteResult)
                {
                    if(quote.QuoteAccepted == true)
                    {
                        return StatusCode(StatusCodes.Status405MethodNotAllowed); 
                    }
                     
                }
             

                // Copies the view model onto the entity loaded above, so the save writes these
                // values to that quote.
                _mapper.Map(updatedModel, quoteResult); 

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success"); 
                }
                   
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }

            // Reached when saving reports no change.
            return BadRequest();
        }
    }
}
