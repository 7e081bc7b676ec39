/*
 * Serves the HTTP API for project invoices and their proofs of payment, reading and saving
 * entities through _repository and converting them with AutoMapper. The two invoice reads look an
 * invoice up by quote id, while the two update actions load an invoice by its own id, copy its
 * fixed fields onto the incoming model and map the model back so that only the remaining fields
 * and the paid date change. CaptureProofofPayment stores an uploaded file under
 * Resources/ProofOfPayments and returns the new record's id, and the PDF download reads the file
 * back from the full path stored on that record. Each action turns any exception into a 500
 * response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels.Invoicing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace WelteLin.Controllers.Invoicing
{
    [Route("api/[controller]")]
    [ApiController]
    public class InvoicingController : ControllerBase
    {
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public InvoicingController(IRepository repository, IMapper mapper)
        {
            _repository = repository;
            _mapper = mapper;
        }
        //Get Invoice based on Id
        [HttpGet]
        [Route("GetInitialInvoice/{QuoteId}")]
        public async Task<ActionResult<ProjectInvoiceViewModel>> GetInitialInvoice(int QuoteId)
        {
            try
            {
                // The route value is a quote id; the repository picks that quote's initial
                // invoice, and GetFinalInvoice does the same for the final one.
                var results = await _repository.GetInitialInvoice(QuoteId);

                return _mapper.Map<ProjectInvoiceViewModel>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        //Get Invoice based on Id
        [HttpGet]
        [Route("GetFinalInvoice/{QuoteId}")]
        public async Task<ActionResult<ProjectInvoiceViewModel>> GetFinalInvoice(int QuoteId)
        {
            try
            {
                var results = await _repository.GetFinalInvoice(QuoteId);
                return _mapper.Map<ProjectInvoiceViewModel>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        //Capture proof of Payment

        //Update the Invoice upon payment
        [HttpPut]
        [Route("UpdateInvoice/{invoiceId}")]
        public async Task<ActionResult<InvoicingViewModel>> CaptureProof(int invoiceId, InvoicingViewModel model)
        {
            try
            {
                // Records a payment: checks the receipt number is unique, then updates the invoice
                // with today's paid date.
                var existingInvoice = await _repository.GetInvoiceForUpdate(invoiceId);
                if (existingInvoice == null)
                    return NotFound("Could not find skill");
               
                // Every invoice is loaded and scanned in memory to check receipt-number
                // uniqueness.
                var allInvoice = await _repository.GetAllInvoice();
                foreach (Invoice inv in allInvoice)
                {
                    // The invoice being updated is skipped so it can keep its own number; e.g.
                    // updating invoice 5 to receipt 100 while invoice 9 already has 100 returns
                    // 405.
                    if (inv.InvoiceReceiptNumber == model.InvoiceReceiptNumber && inv.InvoiceId != invoiceId)
                    {
                        return StatusCode(405);
                     
                    }
                }
                

                // These fields are taken from the stored invoice so the mapping below cannot
                // change them, whatever the client sent.
                model.InvoiceId = existingInvoice.InvoiceId;
                model.ClientQuoteId = existingInvoice.ClientQuoteId;
                model.DateSent = existingInvoice.DateSent;
                model.DatePaid = DateTime.Today;
                // The proof-of-payment link is cleared here, unlike in CaptureDatePaid, which maps
                // the model's value through.
                model.ProofOfPaymentId = null;
                model.InvoiceTypeId = existingInvoice.InvoiceTypeId;
                model.InvoiceFile = existingInvoice.InvoiceFile;

               
                _mapper.Map(model, existingInvoice);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }
                return BadRequest();
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        /// <summary>
        /// Upload Proof Of Payment File
        /// </summary>
        /// <param name="invoiceId"></param>
        /// <returns></returns>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("CaptureProofOfPayment/{invoiceId}")]
        public async Task<ActionResult<int>> CaptureProofofPayment(int invoiceId)
        {
            try
            {
                string fileType = "";
                // Only the first form file is read; a request with no files throws and yields 500.
                var file = Request.Form.Files[0];
                var folderName = Path.Combine("Resources", "ProofOfPayments");
                var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                if (file.ContentType == "application/pdf")
                {
                    fileType = ".pdf";
                }

                // All proof-of-payment records are loaded only to count them, and the count goes
                // into the file name.
                var proofOfPayments = await _repository.GetAllProofOfPayments();
                int Counter = 0;
                foreach (ProofOfPayment pop in proofOfPayments)
                {
                    Counter++;
                }

                var InvoiceForProof = await _repository.GetInvoiceForUpdate(invoiceId);
                // E.g. with 4 existing proofs and receipt number 100 a PDF is named
                // 100_Proof_Of_Payment_4.pdf; a missing invoice makes InvoiceForProof null and
                // this line throws, giving 500.
                string fileName = InvoiceForProof.InvoiceReceiptNumber.ToString() + "_Proof_Of_Payment_" + Counter.ToString() + fileType;
                string proofOfPaymentPath = Path.Combine(pathToSave, fileName);

                //Add the proof Of Payment file path

                ProofOfPaymentViewModel proofModel = new ProofOfPaymentViewModel()
                {
                    ProofOfPaymentId = 0,
                    ProofOfPayment1 = proofOfPaymentPath,
                    DateReceived = DateTime.Today
                };


                var proofOfPayment = _mapper.Map<ProofOfPayment>(proofModel);
                // Empty uploads are rejected before anything is added, so no record is saved
                // without file content.
                if (file.Length == 0)
                {
                    return BadRequest();
                }
                // The new record is not linked to the invoice here; the returned id is the
                // caller's handle to it.
                _repository.Add(proofOfPayment);

                //Save the Proof of Payment change in the database
                if (await _repository.SaveChangesAsync())
                {
                    if (file.Length > 0)
                    {
                        var fullPath = Path.Combine(pathToSave, fileName);
                        // FileMode.Create replaces any file already at this path.
                        using (var stream = new FileStream(fullPath, FileMode.Create))
                        {
                            file.CopyTo(stream);
                        }
                    }
                    else
                    {
                        return BadRequest();
                    }

                }
                // Reached also when the save reports false, in which case no file has been
                // written.
                return proofOfPayment.ProofOfPaymentId;
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database failure");
            }
        }

        /// <summary>
        /// Sets the paid date to today and keeps the invoice's fixed fields, letting the model's
        /// ProofOfPaymentId and other fields through to the mapping.
        /// </summary>
        [HttpPut]
        [Route("UpdatePaidDate/{invoiceId}")]
        public async Task<ActionResult<InvoicingViewModel>> CaptureDatePaid(int invoiceId, InvoicingViewModel model)
        {
            try
            {
                var existingInvoice = await _repository.GetInvoiceForUpdate(invoiceId);
                if (existingInvoice == null)
                    return NotFound("Could not find skill");

                model.InvoiceId = existingInvoice.InvoiceId;
                model.ClientQuoteId = existingInvoice.ClientQuoteId;
                model.DateSent = existingInvoice.DateSent;
                model.DatePaid = DateTime.Today;
                model.InvoiceTypeId = existingInvoice.InvoiceTypeId;
                model.InvoiceFile = existingInvoice.InvoiceFile;


                _mapper.Map(model, existingInvoice);

                if (await _repository.SaveChangesAsync())
                {
                    return StatusCode(StatusCodes.Status200OK, "Success");
                }
                return BadRequest();
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        /// <summary>
        /// Reads the stored absolute path as-is, unlike the employee document download, which
        /// re-roots the file name under the working directory.
        /// </summary>
        [HttpGet]
        [Route("GetProofOfPaymentPdf/{ProofOfPaymentId}")]
        public async Task<ActionResult<string>> Get(int ProofOfPaymentId)
        {
            try
            {
                var result = await _repository.GetProofOfPayment(ProofOfPaymentId);
                if (result == null) return NotFound();

                string location = result.ProofOfPayment1;
                byte[] b = System.IO.File.ReadAllBytes(location);
                // Served as application/pdf regardless of the stored file's extension; a missing
                // file throws and gives 500.
                return File(b, "application/pdf");
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
    }
}
