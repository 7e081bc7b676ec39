/*
 * Streams stored quote and invoice files back to the client. Each action looks up a record through
 * the repository, reads the file at the path stored on it fully into memory, and returns it with
 * the xlsx content type. A missing record gives 404, and any exception, such as a missing file,
 * gives a 500 whose body includes the exception message.
 */
using System.IO;
using System.Threading.Tasks;
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class QuoteFileDownloadController : ControllerBase
    {
        private readonly AppDBContext _appDbContext;
        private readonly IMapper _mapper;
        private readonly IRepository _repository;

        public QuoteFileDownloadController(AppDBContext appDbContext, IMapper mapper, IRepository repository)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet("{QuoteID}")]
        [DisableRequestSizeLimit]
        public async Task<ActionResult<byte[]>> getQuote(int QuoteID)
        {
            try
            {
                var result = await _repository.GetQuoteDocumentAsync(QuoteID);
                if (result == null) return NotFound();
                // ClientQuote1 holds a file-system path; File.ReadAllBytes loads the whole file at
                // once, so memory use grows with file size.
                string location = result.ClientQuote1;
                byte[] b = System.IO.File.ReadAllBytes(location);
                return File(b, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
            }
            catch (System.Exception e)
            {
                // The exception message is appended to the response text, so file-system errors
                // reach the client too.
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + e.Message);
            }
        }

        [HttpGet]
        [DisableRequestSizeLimit]
        [Route("GetInvoiceFile/{InvoiceId}")]
        public async Task<ActionResult<byte[]>> getInvoice(int InvoiceId)
        {
            try
            {
                // The invoice is loaded with the repository's update lookup, and its InvoiceFile
                // path is read and sent the same way as a quote.
                var result = await _repository.GetInvoiceForUpdate(InvoiceId);
                if (result == null) return NotFound();
                string location = result.InvoiceFile;
                byte[] b = System.IO.File.ReadAllBytes(location);
                return File(b, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
            }
            catch (System.Exception e)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + e.Message);
            }
        }
    }
}
