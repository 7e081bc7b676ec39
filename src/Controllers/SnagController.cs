/*
 * Returns the snags recorded against one acceptance document, read through the repository and
 * mapped with AutoMapper to SnagViewModel. No NotFound check is made, so whatever array the
 * repository returns is mapped and sent. Any exception becomes a 500 "Database Failure".
 */
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Mvc;
using Syncfusion.XlsIO;
using System;
using System.Threading.Tasks;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class SnagController : ControllerBase
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public SnagController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet("{AcceptanceDocID}")]
        public async Task<ActionResult< SnagViewModel[]>> Get(int AcceptanceDocID)
        {
            try
            {

                Snag[] results = await _repository.GetAllSnagsInAcceptanceDocAsync(AcceptanceDocID);
                return _mapper.Map<SnagViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(500, "Database Failure");
            }
        }
    }
}
