/*
 * Serves client records over HTTP: listing, fetching one, creating, updating and deleting. Each
 * action reads or stages data through the injected repository and uses AutoMapper to convert
 * between Client entities and ClientViewModel. Any exception becomes a 500 response with the text
 * "Database Failure". A write gives a success reply only when SaveChangesAsync returns true;
 * otherwise the action falls through to a 400.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    
    public class ClientController : Controller
    {
        private readonly IRepository _clientRepository;
        private readonly IMapper _mapper;

        public ClientController(IRepository clientRepository, IMapper mapper)
        {
            _clientRepository = clientRepository;
            _mapper = mapper;
        }


        /// <summary>
        /// Returns every client, mapped to view models, at GET api/Client/GetClients.
        /// </summary>
        [HttpGet]
        [Route("GetClients")]
        public async Task<ActionResult<ClientViewModel[]>> Get()
        {
            try
            {
                var results = await _clientRepository.GetAllClientsAsync();

                return _mapper.Map<ClientViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        /// <summary>
        /// A null result from the repository for the id gives 404; otherwise the mapped client is
        /// returned.
        /// </summary>
        [HttpGet("{clientID}")]
        public async Task<ActionResult<ClientViewModel>> Get(int clientID)
        {
            try
            {
                var result = await _clientRepository.GetClientAsync(clientID);
                if (result == null) return NotFound();

                return _mapper.Map<ClientViewModel>(result);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        /// <summary>
        /// Maps the posted view model to a new Client and stages it. On success the reply is 200
        /// OK, and its body wraps a 201 status result under Status. A false save returns 400.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult<ClientViewModel>> Post(ClientViewModel model)
        {
            try
            {
                var client = _mapper.Map<Client>(model);
                _clientRepository.Add(client);
                if (await _clientRepository.SaveChangesAsync())
                {
                    return Ok(new { Status = StatusCode(StatusCodes.Status201Created) });
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            return BadRequest();
        }
        
        /// <summary>
        /// Loads the stored client first, so the posted values are mapped onto that existing entity
        /// instead of being added as a new one.
        /// </summary>
        [HttpPut("{ClientID}")]
        public async Task<ActionResult<ClientViewModel>> Put(int ClientID, ClientViewModel model)
        {
            try
            {
                var existingClient = await _clientRepository.GetClientAsync(ClientID);
                // Overwrites the body's id with the route id, so the id copied by mapping matches
                // the route whatever the client sent.
                model.ClientId = ClientID;
                if (existingClient == null) return NotFound("Could not find skill");
                _mapper.Map(model, existingClient);
                if (await _clientRepository.SaveChangesAsync())
                {
                    return Ok(new { Status = StatusCode(StatusCodes.Status201Created) });
                }
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
            return BadRequest();
        }
        /// <summary>
        /// Deletes only an existing client: an unknown id gives 404, and a false save gives 400.
        /// </summary>
        [HttpDelete("{clientID}")]
        public async Task<IActionResult> Delete(int clientID)
        {
            try
            {
                var existingClient = await _clientRepository.GetClientAsync(clientID);
                if (existingClient == null)
                {
                    return NotFound();
                }
                _clientRepository.Delete(existingClient);
                if (await _clientRepository.SaveChangesAsync())
                {
                    return Ok(new { Status = StatusCode(StatusCodes.Status201Created) });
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
