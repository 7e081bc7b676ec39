using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels.Quoting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using System.Threading.Tasks;

namespace WelteLin.Controllers.PurchaseOrders
{

    [Route("api/[controller]")]
    [ApiController]
    public class PurchaseOrderController : ControllerBase
    {
        private readonly AppDBContext _appDbContext;
        private readonly IRepository _repository;
        private readonly IMapper _mapper;
        public PurchaseOrderController(AppDBContext appDbContext, IRepository repository, IMapper mapper)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        [HttpGet("{ClientQuoteId}")]
        public async Task<ActionResult<string>> Get(int ClientQuoteId)
        {
            try
            {
                var result = await _repository.GetConfirmedQuotePurchaseOrderAsync(ClientQuoteId);
                if (result == null) return NotFound();
                var location = result.ClientPoDoc;
                var b = System.IO.File.ReadAllBytes(location);
                return File(b, "application/pdf");
            }
            catch (Exception)
            {
                return StatusCode(500, "Database Failure");
            }
        }




        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("uploadPurchaseOrder/{ClientQuoteId}")]
        [Authorize(Roles = "Administrator,Director,Financial Officer")]
        public async Task<ActionResult<string>> Upload(int ClientQuoteId)
        {

            try
            {
                string fileType = "";
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "PurchaseOrder");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);
                var quote = await _repository.GetQuoteDocumentAsync(ClientQuoteId);
                var projectID = quote!.ProjectId;
                if (projectID == null) // if there is no projectid linked to the selected client quote
                {
                    return StatusCode(404); // return a not found status.
                }
                if (file.ContentType == "application/pdf") // check file Type and assign an extension to the file being uploaded.
                {
                    fileType = ".pdf";
                }
                var existingProject = await _repository.GetProjectDetailsAsync((int)projectID);
                string fileName = projectID.ToString() + "_" + existingProject.NameForFiles() + "_Purchase_Order" + fileType;

                var existingPurchaseOrder = await _repository.GetConfirmedQuotePurchaseOrderAsync(ClientQuoteId); // get the purchase order details based on the client quote Id being selected.
                if (existingPurchaseOrder != null) //if a purchase order is already linked to that project
                {
                    return StatusCode(406); // return a duplicate purchase order status
                }


               
                var purchaseOrderModel = new PurchaseOrderViewModel() { ClientPoId = 0 , ClientPoDoc = Path.Combine(pathToSave, fileName), ClientPoDateReceived = DateTime.Today, ClientQuoteId = ClientQuoteId };
                
                var newPurchaseOrder = _mapper.Map<ClientPurchaseOrder>(purchaseOrderModel); // map the new entry to the client purchase order model
                _repository.Add<ClientPurchaseOrder>(newPurchaseOrder); // add the new purchase order to the database
                var results = await _repository.GetProjectDetailsAsync(projectID.Value);

                if (file.Length > 0) // the file is written first, so that no saved purchase order points to a missing file.
                {


                    var fullPath = Path.Combine(pathToSave, fileName);

                    using (var stream = new FileStream(fullPath, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }

                    if (await _repository.SaveChangesAsync()) //save the changes in the database.
                    {
                        return StatusCode(201);
                    }
                }

                return BadRequest();





            }
            catch (Exception)
            {

                return StatusCode(500, "Database Failure");
            }



        }














    }
}
