/*
 * Returns a stored acceptance document as a file download. The repository supplies a record whose
 * AcceptanceDocument1 field holds a file path, and the file at that path is read fully into memory
 * and sent with the spreadsheet content type.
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
    public class FileDownloadController : ControllerBase
    {
        private readonly AppDBContext _appDbContext;
        private readonly IMapper _mapper;
        private readonly IRepository _repository;

        public FileDownloadController(AppDBContext appDbContext, IMapper mapper, IRepository repository)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet("{AcceptanceDocID}")]
        [DisableRequestSizeLimit]
        public async Task<ActionResult<byte[]>> get(int AcceptanceDocID)
        {
            try
            {
                // A missing record gives 404. A missing or unreadable file throws, and the catch
                // reports that as the same 500 "Database Failure" text.
                var result = await _repository.GetAcceptanceDocumentAsync(AcceptanceDocID);
                if (result == null) return NotFound();
                string location = result.AcceptanceDocument1;
                byte[] b = System.IO.File.ReadAllBytes(location);
                // The content type is always the xlsx one, whatever the stored file actually
                // contains.
                return File(b, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
            }
            catch (System.Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }

    }
}
