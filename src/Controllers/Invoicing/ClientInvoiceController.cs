/*
 * Builds a one-sheet Excel tax invoice for a project's accepted quote, returns it as a download,
 * records it as an Invoice row and keeps a copy on disk. Both endpoints follow the same path. They
 * load the project, the accepted quote and the company details through the repository, check that
 * the invoice may be issued, and sum the quote's line items. They turn a percentage held as text
 * in an invoice type into claim amounts, then count the invoices already stored for the quote to
 * get the invoice number. They then lay out the same fixed 55-row grid with XlsIO, save the
 * workbook to memory for the response, and add the invoice record before writing the file.
 * GenerateInitial bills the first percentage. GenerateFinal needs that first invoice to exist and
 * bills the remaining type the repository reports for it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels.Invoicing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Syncfusion.XlsIO;

namespace WelteLin.Controllers.Invoicing
{
    /// <summary>
    /// With [ApiController] the complex GenerateInvoicePackage parameter is bound from the request
    /// body, and the class name gives the base route api/ClientInvoice.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class ClientInvoiceController : ControllerBase
    {
        /// <summary>
        /// Used directly only to count the invoices already stored for a quote; every other read
        /// and the insert go through _repository.
        /// </summary>
        private readonly AppDBContext _appDbContext;
        private readonly IRepository _repository;
        /// <summary>
        /// Converts the InvoicingViewModel filled at the end of each endpoint into the Invoice
        /// entity that is added and saved.
        /// </summary>
        private readonly IMapper _mapper;

        public ClientInvoiceController(AppDBContext appDbContext, IRepository repository, IMapper mapper)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        /// <summary>
        /// Issues the first invoice for a project's accepted quote; the role list here differs from
        /// GenerateFinal, which admits a financial role instead of the human resource one.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("GenerateInitial")]
        [Authorize(Roles ="Administrator,Director,Human Resource Manager")]
        public async Task<ActionResult<string>> CreateDoc(GenerateInvoicePackage InvoicePackage)
        {
            // Any exception from the lookups, number parsing, file access or spreadsheet calls
            // ends in the catch below and becomes a 500 response carrying the exception message.
            try
            {
                // Read once so the date printed in G4 and the DateSent stored on the invoice
                // record are the same instant, in server local time.
                DateTime localDate = DateTime.Now;

                double TotalAmount = 0, InitialClaimAmount=0;

                // The result is not null-checked; a missing project, client or site type throws
                // later when its fields are read, which the catch turns into a 500.
                var ProjectInfo = await _repository.GetProjectDetailsAsync(InvoicePackage.projectId);

                var ProjectQuote = await _repository.getAcceptedProjectQuote(InvoicePackage.projectId);

                // The selected invoice type carries the claim percentage as text in
                // InvoiceTypeDescription, for example "30"; its InvoiceTypeId is stored on the new
                // invoice.
                var InvoiceTypeAmount = await _repository.GetInvoiceTypeAmount(InvoicePackage.InvoiceAmount);


                var CompanyInfo = await _repository.GetCompanyInformation();

                // Without an accepted quote there is nothing to bill, so the request ends with 409
                // before any spreadsheet work or database write.
                if(ProjectQuote == null)
                {
                    return StatusCode(409);
                }
                
                // Any non-null result means an initial invoice is already recorded for this quote,
                // and the endpoint answers 423 instead of issuing a second one.
                var isInitialInvoiceThere = await _repository.TestForInitialInvoice(ProjectQuote.ClientQuoteId);

                if (isInitialInvoiceThere != null)
                {
                    return StatusCode(423);
                }

                var QuoteLineItems = await _repository.GetQuotesLinesItems(ProjectQuote.ClientQuoteId);

                double quoteTotal = 0;


                // The quote total is the sum of quantity times price over all line items; an empty
                // list leaves it at 0, so every amount on the sheet becomes 0. Example: 2 × 500
                // plus 1 × 250 gives 1250.
                foreach (var item in QuoteLineItems)
                {
                    quoteTotal += item.LineItemQuantity * item.Price;
                }

                double InitialTempClaimAmount = 0;

                // The percentage text is parsed, divided by 100 and applied to the quote total.
                // Example: "30" becomes 0.30, and 1250 × 0.30 gives 375. Text that is not a number
                // throws FormatException and yields a 500.
                InitialTempClaimAmount = Double.Parse(InvoiceTypeAmount.InvoiceTypeDescription);
                InitialTempClaimAmount = InitialTempClaimAmount / 100;
                InitialTempClaimAmount = quoteTotal * InitialTempClaimAmount;

                // Both figures are rounded to two decimals only after the claim has been computed
                // from the unrounded total. Math.Round without a mode rounds exact midpoints to
                // the even digit.
                TotalAmount = Math.Round(quoteTotal, 2);
                InitialClaimAmount = Math.Round(InitialTempClaimAmount, 2);

                //-------------------------invoice no------------------------
                var query = _appDbContext.Invoice.AsQueryable();

                // The filter is deferred; the foreach below runs the query and loads each matching
                // row just to count it.
                query = query.Where(x => x.ClientQuoteId == ProjectQuote.ClientQuoteId);

                int invoiceCounter = 0;

                // The count covers only invoices saved before this request, because the new one is
                // added further down. With no earlier invoices the number printed and used in the
                // file name is 0.
                foreach (var invoice in query)
                {
                    invoiceCounter += 1;
                }
                //-----------------------------------------------------------

                using (ExcelEngine excelEngine = new ExcelEngine())
                {
                    // The workbook is created with zero sheets and then given a single sheet named
                    // "Invoice". Every cell address below refers to that sheet.
                    IApplication application = excelEngine.Excel;

                    // Excel2016 makes SaveAs produce the xlsx format that the .xlsx download name
                    // promises.
                    application.DefaultVersion = ExcelVersion.Excel2016;

                    IWorkbook workbook = application.Workbooks.Create(0);

                    IWorksheet InvoiceSheet = workbook.Worksheets.Create("Invoice");

                    //--------------Logo---------------------
                    using FileStream gcLogo = new FileStream(@".//Resources/MinedorConstructionLogo.png", FileMode.Open, FileAccess.Read);

                    // The image is read from a path relative to the process working directory; a
                    // missing file throws and ends in a 500. It is anchored at the first cell, and
                    // the size and offsets below place it within the header.
                    IPictureShape gcShape = InvoiceSheet.Pictures.AddPicture(1, 1, gcLogo);

                    gcShape.Height = 75;
                    gcShape.Width = 145;

                    gcShape.Top = 25;
                    gcShape.Left = 140;
                    //--------------___---------------------

                    //-----------Signature----------------

                    using FileStream SignatureFile = new FileStream(@".//Resources/JohnSmithSignature.png", FileMode.Open, FileAccess.Read);

                    // The signature image is anchored at the first cell like the logo, and its Top
                    // offset pushes it down toward the footer rows near the contact name in A55.
                    IPictureShape SignatureShape = InvoiceSheet.Pictures.AddPicture(1, 1, SignatureFile);

                    SignatureShape.Height = 60;
                    SignatureShape.Width = 115;

                    SignatureShape.Top = 1022;
                    SignatureShape.Left = 150;
                 

                    //--------------------------------------

                    InvoiceSheet.PageSetup.PrintArea = "A1:G55";
                    // With grid lines hidden, the border edges set below are the only lines
                    // visible in the printed area A1:G55.
                    InvoiceSheet.IsGridLinesVisible = false;

                    // Font settings cover the whole printed area first, and A1 is then enlarged
                    // for the title.
                    InvoiceSheet.Range["A1:G55"].CellStyle.Font.FontName = "Arial";
                    
                    InvoiceSheet.Range["A1:G55"].CellStyle.Font.Size = 10;
                    InvoiceSheet.Range["A1"].CellStyle.Font.Size = 16;

                    ///Mergings

                    InvoiceSheet.Range["A3:C3"].Merge();
                    InvoiceSheet.Range["A55:B55"].Merge();

                    // Rows 7 to 15 merge C through E so the company values sit in one wide cell
                    // beside the labels in column A.
                    InvoiceSheet.Range["C7:E7"].Merge();
                    InvoiceSheet.Range["C8:E8"].Merge();

                    InvoiceSheet.Range["C9:E9"].Merge();

                    InvoiceSheet.Range["C10:E10"].Merge();
                    InvoiceSheet.Range["C11:E11"].Merge(); 
                    InvoiceSheet.Range["C12:E12"].Merge();

                    InvoiceSheet.Range["C13:E13"].Merge();
                    InvoiceSheet.Range["C14:E14"].Merge();
                    InvoiceSheet.Range["C15:E15"].Merge();

                    // The title row spans all seven columns so "TAX INVOICE" heads the whole page.
                    InvoiceSheet.Range["A1:G1"].Merge();

                    InvoiceSheet.Range["A23:B23"].Merge();


                    // F18, F20 and F21 hold the site name, project id and site type; merging each
                    // with column G gives those values the full width of the right-hand panel.
                    InvoiceSheet.Range["F18:G18"].Merge();
                    InvoiceSheet.Range["F18:G18"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    InvoiceSheet.Range["F18:G18"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    InvoiceSheet.Range["F20:G20"].Merge();
                    InvoiceSheet.Range["F20:G20"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    InvoiceSheet.Range["F20:G20"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    InvoiceSheet.Range["F21:G21"].Merge();
                    InvoiceSheet.Range["F21:G21"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    InvoiceSheet.Range["F21:G21"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;


                    
                    ///Row Heights

                    InvoiceSheet.Range["A1:G1"].RowHeight = 21;
                    // Row 1 is taller for the 16-point title; every other row in the grid gets one
                    // fixed height so the image offsets and the 55-row print area stay aligned.
                    InvoiceSheet.Range["A2:G55"].RowHeight = 12.50;

                    //Column Widths


                    InvoiceSheet.Range["A1:A55"].ColumnWidth = 15;
                    // The column widths are fixed so the merged label and value cells and the
                    // table columns keep the same positions on every invoice.
                    InvoiceSheet.Range["B1:B55"].ColumnWidth = 14.86;
                    InvoiceSheet.Range["C1:D55"].ColumnWidth = 8.43;

                    InvoiceSheet.Range["E1:E55"].ColumnWidth = 11.71;
                    InvoiceSheet.Range["F1:F55"].ColumnWidth = 11.86;
                    InvoiceSheet.Range["G1:G55"].ColumnWidth = 11;

                    /////////Borders

                    //Inv no

                    InvoiceSheet.Range["A2:G2"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    // A medium line above row 2 separates the title from the body, and the line
                    // under F2:G2 boxes the invoice number.
                    InvoiceSheet.Range["A2:G2"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["F2:G2"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F2:G2"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    //Date

                    InvoiceSheet.Range["F6:G6"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F6:G6"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;

                   

                    //Vertical

                    InvoiceSheet.Range["F2:F22"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    // The left edge of F2:F22 divides the company and client details on the left
                    // from the invoice number, date and job panel on the right.
                    InvoiceSheet.Range["F2:F22"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Medium;

                    //Bottom Inv To

                    InvoiceSheet.Range["A15:G15"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    // Medium bottom edges close the company block at row 15, the client block at
                    // row 22 and the table header at row 23.
                    InvoiceSheet.Range["A15:G15"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    //Bottom Job details

                    InvoiceSheet.Range["A22:G22"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["A22:G22"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;
                                      
                    //Line Items Header

                    InvoiceSheet.Range["A23:G23"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["A23:G23"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    //--------------------------------

                    //Verticals lines until totals

                    InvoiceSheet.Range["C23:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    // Thin left edges on C23:G55 draw the column separators of the line-item
                    // table, and the medium right edge on column G closes the page frame from row
                    // 2 down.
                    InvoiceSheet.Range["C23:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Thin;

                    InvoiceSheet.Range["G2:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["G2:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Medium;

                    //TOTALS

                    InvoiceSheet.Range["A52:E52"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    // These edges outline the totals area: a line above A52:E52, a line under row
                    // 55, and a box around F51:G55 for the net, VAT and final amounts.
                    InvoiceSheet.Range["A52:E52"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["A55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["A55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;


                    InvoiceSheet.Range["F51:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F51:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["F55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["F55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["F51:F55"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F51:F55"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["F55"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F55"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Medium;

                    //--------------------------------------------------------------------------------------
                    //--------------------------------------------------------------------------------------

                    //Fill in the information

                    //Invoice No
                    InvoiceSheet.Range["A1"].Text = "TAX INVOICE";

                    InvoiceSheet.Range["F2"].Text = "Invoice No:";
                    // The invoice number is the count of invoices already stored for this quote.
                    InvoiceSheet.Range["G2"].Number = invoiceCounter;

                  
                    //Date

                    InvoiceSheet.Range["F4"].Text = "Date:";
                    // Written as a DateTime value rather than text, so the cell holds a date that
                    // the spreadsheet formats.
                    InvoiceSheet.Range["G4"].DateTime = localDate;

                    //Company Information

                    InvoiceSheet.Range["A3"].Text = CompanyInfo.CompanyName;
                    InvoiceSheet.Range["A4"].Text = "PO BOX: 100200";
                    InvoiceSheet.Range["A5"].Text = "SAMPLETOWN";


                    InvoiceSheet.Range["A7"].Text = "VAT:";
                    InvoiceSheet.Range["A8"].Text = "REG NO:";
                    InvoiceSheet.Range["A9"].Text = "TEL:";
                    InvoiceSheet.Range["A10"].Text = "FAX:";
                    InvoiceSheet.Range["A11"].Text = "VENDOR NO:";
                    InvoiceSheet.Range["A12"].Text = "BANKING DETAILS:";


                    InvoiceSheet.Range["C7"].Text = CompanyInfo.Vat;
                    InvoiceSheet.Range["C8"].Text = CompanyInfo.RegistrationNumber;
                    InvoiceSheet.Range["C9"].Text = CompanyInfo.TelNumber;
                    InvoiceSheet.Range["C10"].Text = CompanyInfo.Fax;
                    InvoiceSheet.Range["C11"].Text = CompanyInfo.VendorNumber;
                    // Math.Min keeps Substring within range, so names shorter than 19 characters
                    // are copied whole and longer ones are cut to 19.
                    InvoiceSheet.Range["C12"].Text = CompanyInfo.CompanyName.Substring(0, Math.Min(19, CompanyInfo.CompanyName.Length));
                    InvoiceSheet.Range["C13"].Text = CompanyInfo.BankName;
                    InvoiceSheet.Range["C14"].Text = CompanyInfo.AccountNumber;
                    InvoiceSheet.Range["C15"].Text = CompanyInfo.BranchCode;
                   

                    //Job Information

                    InvoiceSheet.Range["F16"].Text = "Site Name:";
                    InvoiceSheet.Range["F18"].Text = ProjectInfo.SiteName;
                    // Concatenating with an empty string turns the numeric ProjectId into text for
                    // the cell.
                    InvoiceSheet.Range["F20"].Text = ProjectInfo.ProjectId+"";
                    // SiteType and Client are navigation values of the project; if either is null
                    // this access throws and the request ends as a 500.
                    InvoiceSheet.Range["F21"].Text = ProjectInfo.SiteType.SiteTypeName;


                    //Table Information

                    InvoiceSheet.Range["A17"].Text = "Client Name: ";
                    InvoiceSheet.Range["A18"].Text = "Address: ";

                    InvoiceSheet.Range["A20"].Text = "Att: Accounts";
                    InvoiceSheet.Range["A21"].Text = "Vat No:";
                    InvoiceSheet.Range["A22"].Text = "Registration No: ";

                    InvoiceSheet.Range["C17"].Text = ProjectInfo.Client.ClientName;
                    InvoiceSheet.Range["C18"].Text = ProjectInfo.Client.StreetAddress;
                   
                    InvoiceSheet.Range["C20"].Text = "Accounts";
                    InvoiceSheet.Range["C21"].Text = ProjectInfo.Client.VatNo;
                    InvoiceSheet.Range["C22"].Text = ProjectInfo.Client.CompanyRegNo;

                    //Line Items

                    InvoiceSheet.Range["A23"].Text = "Description";
                    InvoiceSheet.Range["C23"].Text = "Quantity";
                    InvoiceSheet.Range["D23"].Text = "Unit";
                    InvoiceSheet.Range["E23"].Text = "Unit Price";
                    InvoiceSheet.Range["F23"].Text = "Tax";
                    InvoiceSheet.Range["G23"].Text = "Nett Price";

                    //Totals

                    InvoiceSheet.Range["A24"].Text = "PO AMOUNT";
                    // PO amount and bill amount both show the rounded quote total, for example
                    // 1250.
                    InvoiceSheet.Range["E24"].Number = TotalAmount;


                    InvoiceSheet.Range["B25"].Text = "BILL AMOUNT";
                    InvoiceSheet.Range["E25"].Number = TotalAmount;
                    //-------------------------

                    InvoiceSheet.Range["A27"].Text = InvoiceTypeAmount.InvoiceTypeDescription + "% Claim";
                    // The label repeats the type's percentage text, so "30" gives "30% Claim"
                    // beside the 375 computed above.
                    InvoiceSheet.Range["E27"].Number = InitialClaimAmount;                                      

                    // Here the same description must parse as an int. Example: 100 − 30 = 70,
                    // giving 0.70, and 1250 × 0.70 = 875 shown as outstanding.
                    double outstandingAmount = 100 - int.Parse(InvoiceTypeAmount.InvoiceTypeDescription);

                    outstandingAmount = outstandingAmount / 100;


                    InvoiceSheet.Range["B28"].Text = "OUTSTANDING";
                    InvoiceSheet.Range["E28"].Number = Math.Round((TotalAmount*outstandingAmount), 2);


                    // The outstanding row is coloured red to set the not-yet-billed remainder
                    // apart from the amount being claimed.
                    InvoiceSheet.Range["A28:E28"].CellStyle.Font.RGBColor = Syncfusion.Drawing.Color.Red;

                    //-------------
                    InvoiceSheet.Range["F53"].Text = "Net Amount";
                    InvoiceSheet.Range["F54"].Text = "15% VAT:";
                    InvoiceSheet.Range["F55"].Text = "Amount:";
                    InvoiceSheet.Range["A55"].Text = CompanyInfo.ContactPerson;

                   

                    // E51 sums rows 26 to 50 only, leaving out the PO and bill amounts in rows 24
                    // and 25. With the example figures it adds 375 and 875 to give 1250.
                    InvoiceSheet.Range["E51"].Formula = "SUM(E26:E50)";

                    // VAT is worked out only on the claim row: 375 × 0.15 = 56.25. The nett price
                    // beside it is written as a fixed number, not a formula.
                    InvoiceSheet.Range["F27"].Formula = "=E27*0.15";                   

                    InvoiceSheet.Range["G27"].Number = InitialClaimAmount;

                    // F51 and G51 carry the claim's VAT and nett amount into the totals box. G53
                    // to G55 then show net, VAT and their rounded sum, with 375 + 56.25 giving
                    // 431.25.
                    InvoiceSheet.Range["F51"].Formula = "=F27";

                    

                    InvoiceSheet.Range["G51"].Number = InitialClaimAmount;

                    InvoiceSheet.Range["G53"].Formula = "=G51";
                    InvoiceSheet.Range["G54"].Formula = "=F51";
                    InvoiceSheet.Range["G55"].Formula = "=ROUND((G51+F51), 2)";


                    //---------------

                    InvoiceSheet.Range["A1:G55"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignJustify;
                    InvoiceSheet.Range["A1:G55"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignJustify;

                    //Writing to file
                    var stream = new MemoryStream();

                    // The MemoryStream is not in a using block, so it stays open for
                    // FileStreamResult to send after this method returns. Its position is reset to
                    // 0 so the response starts at the first byte of the saved workbook.
                    workbook.SaveAs(stream);
                    
                    stream.Position = 0;
                    FileStreamResult fileStreamResult = new FileStreamResult(stream, "application/excel");

                    // The name joins project id, the project's file name text and the invoice
                    // count, for example "42_<name>_0.xlsx". The same name is used for the copy on
                    // disk.
                    string FileName = ProjectInfo.ProjectId + "_" + ProjectInfo.NameForFiles() + "_" + invoiceCounter;

                    fileStreamResult.FileDownloadName = FileName + ".xlsx";

                    //------------------------------

                    var folderName = Path.Combine("Resources", "Invoices");
                    // The save folder is resolved against the process current directory and must
                    // already exist when the file is written.
                    var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                    // The record starts unpaid: paid date, receipt number and proof of payment
                    // stay null, and InvoiceTypeId records which percentage type was billed.
                    InvoicingViewModel cModel = new InvoicingViewModel();

                    cModel.ClientQuoteId = ProjectQuote.ClientQuoteId;
                    cModel.DateSent = localDate;

                    cModel.DatePaid = null;
                    cModel.InvoiceReceiptNumber = null; //because we cant pay yet
                    cModel.ProofOfPaymentId = null; 
                    cModel.InvoiceTypeId = InvoiceTypeAmount.InvoiceTypeId;
                    // The full path including the download name is stored, tying the database row
                    // to the file written below.
                    cModel.InvoiceFile = Path.Combine(pathToSave, fileStreamResult.FileDownloadName);

                    var clientInvoice = _mapper.Map<Invoice>(cModel);

                    // The entity is only staged by Add; it reaches the database when
                    // SaveChangesAsync reports success.
                    _repository.Add(clientInvoice);

                    // The disk copy is written only after the record saves. If saving returns
                    // false, no file is written, but the download below is still returned.
                    if (await _repository.SaveChangesAsync())
                    {
                        var fileName = cModel.InvoiceFile;
                        // InvoiceFile is already a rooted path, and Path.Combine returns a rooted
                        // second argument unchanged, so fullPath equals InvoiceFile.
                        var fullPath = Path.Combine(pathToSave, fileName);

                        // FileMode.Create replaces any existing file with the same name. A failure
                        // here happens after the row is saved and is reported as a 500.
                        using (var Fstream = new FileStream(fullPath, FileMode.Create))
                        {
                            workbook.SaveAs(Fstream);
                        }
                    }

                    // Returning from inside the using disposes the engine, but the workbook has
                    // already been written into the memory stream the result serves.
                    return fileStreamResult;
                }//Using ends

            }
            catch (Exception r)
            {
                return StatusCode(500, r.Message);
            }
        }


        /// <summary>
        /// Issues the follow-up invoice for a quote that already has its first invoice, billing the
        /// remaining percentage type reported for that invoice's type.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("GenerateFinal")]
        [Authorize(Roles = "Administrator,Director,Financial Officer")]
        public async Task<ActionResult<string>> CreateFinalDoc(GenerateInvoicePackage InvoicePackage)
        {
            try
            {
                DateTime localDate = DateTime.Now;

                double TotalAmount = 0, FinalClaimAmount=0, InitialClaimAmount=0;
                var CompanyInfo = await _repository.GetCompanyInformation();

                var ProjectInfo = await _repository.GetProjectDetailsAsync(InvoicePackage.projectId);

                var ProjectQuote = await _repository.getAcceptedProjectQuote(InvoicePackage.projectId);

                // Without an accepted quote this endpoint answers 400 and stops before building or
                // saving anything.
                if (ProjectQuote == null)
                {
                    return StatusCode(400);
                }

                // The invoice found for the quote is used as the earlier invoice; if none exists
                // the request ends with 402 and nothing is generated.
                var initialInvoice = await _repository.GetInvoice(ProjectQuote.ClientQuoteId);

                if (initialInvoice == null)
                {
                    return StatusCode(402);
                }

                //Last Invoice Type
                var InitialInvType = await _repository.GetInvoiceType(initialInvoice.InvoiceTypeId);

                //What invoice to generate next
                var remainingInvoiceType = await _repository.GetRemainingInvoiceTypeAmount(initialInvoice.InvoiceType);                

                // The earlier invoice's type is loaded by id, and the next type is looked up from
                // it. When both ids match, generation stops, and the response status is that
                // type's description parsed as an integer, so it must be numeric text.
                if (remainingInvoiceType.InvoiceTypeId == InitialInvType.InvoiceTypeId)
                {
                    return StatusCode(Int32.Parse(remainingInvoiceType.InvoiceTypeDescription));
                }

                // The repository's result is compared with initialInvoice using ==, and 423 is
                // returned only when that comparison holds.
                var isFinalInvoiceThere = await _repository.TestForFinalInvoice(initialInvoice);

                if (isFinalInvoiceThere == initialInvoice)
                {
                    return StatusCode(423);
                }


                var QuoteLineItems = await _repository.GetQuotesLinesItems(ProjectQuote.ClientQuoteId);

                double quoteTotal = 0;


                // The total is summed again from the current line items, with the same quantity
                // times price rule and the same zero result for an empty list.
                foreach (var item in QuoteLineItems)
                {
                    quoteTotal += item.LineItemQuantity * item.Price;
                }

                //What was billed before
                double InitialTempClaimAmount = 0;

                // The earlier claim is recomputed from today's quote total and the earlier type's
                // percentage rather than read from the stored invoice. Example: "30" with a 1250
                // total gives 375.
                InitialTempClaimAmount = Double.Parse(InitialInvType.InvoiceTypeDescription);
                InitialTempClaimAmount = InitialTempClaimAmount / 100;
                InitialTempClaimAmount = quoteTotal * InitialTempClaimAmount;
                InitialClaimAmount = Math.Round(InitialTempClaimAmount, 2);

                //Remaining invoice
                double FinalTempClaimAmount = 0;

                // The remaining claim uses the next type's percentage. Example: "70" on 1250 gives
                // 875; the two percentages are not checked against each other.
                FinalTempClaimAmount = Double.Parse(remainingInvoiceType.InvoiceTypeDescription);
                FinalTempClaimAmount = FinalTempClaimAmount / 100;
                FinalTempClaimAmount = quoteTotal * FinalTempClaimAmount;

                TotalAmount = Math.Round(quoteTotal, 2);
                FinalClaimAmount = Math.Round(FinalTempClaimAmount, 2);

                //-------------------------invoice no------------------------
                var query = _appDbContext.Invoice.AsQueryable();

                // The earlier invoice is counted, so this number is at least 1 here. With only the
                // first invoice stored it is 1, giving a file name ending "_Final_1.xlsx".
                query = query.Where(x => x.ClientQuoteId == ProjectQuote.ClientQuoteId);

                int invoiceCounter = 0;

                foreach (var invoice in query)
                {
                    invoiceCounter += 1;
                }
                //-----------------------------------------------------------

                using (ExcelEngine excelEngine = new ExcelEngine())
                {
                    IApplication application = excelEngine.Excel;

                    application.DefaultVersion = ExcelVersion.Excel2016;

                    IWorkbook workbook = application.Workbooks.Create(0);

                    // From here through the job and client details the sheet repeats the layout,
                    // borders and company block of GenerateInitial, so a cell change in one
                    // endpoint needs the same change in the other.
                    IWorksheet InvoiceSheet = workbook.Worksheets.Create("Invoice");


                    //--------------Logo---------------------
                    using FileStream gcLogo = new FileStream(@".//Resources/MinedorConstructionLogo.png", FileMode.Open, FileAccess.Read);

                    IPictureShape gcShape = InvoiceSheet.Pictures.AddPicture(1, 1, gcLogo);

                    gcShape.Height = 75;
                    gcShape.Width = 145;

                    gcShape.Top = 25;
                    gcShape.Left = 140;
                    //--------------___---------------------

                    //-----------Signature----------------

                    using FileStream SignatureFile = new FileStream(@".//Resources/JohnSmithSignature.png", FileMode.Open, FileAccess.Read);

                    IPictureShape SignatureShape = InvoiceSheet.Pictures.AddPicture(1, 1, SignatureFile);

                    SignatureShape.Height = 60;
                    SignatureShape.Width = 115;

                    SignatureShape.Top = 1022;
                    SignatureShape.Left = 150;


                    //--------------------------------------

                    InvoiceSheet.PageSetup.PrintArea = "A1:G55";
                    InvoiceSheet.IsGridLinesVisible = false;

                    InvoiceSheet.Range["A1:G55"].CellStyle.Font.FontName = "Arial";

                    InvoiceSheet.Range["A1:G55"].CellStyle.Font.Size = 10;
                    InvoiceSheet.Range["A1"].CellStyle.Font.Size = 16;


                    ///Mergings

                    InvoiceSheet.Range["A3:C3"].Merge();
                    InvoiceSheet.Range["A55:B55"].Merge();

                    InvoiceSheet.Range["C7:E7"].Merge();
                    InvoiceSheet.Range["C8:E8"].Merge();
                    InvoiceSheet.Range["C9:E9"].Merge();

                    InvoiceSheet.Range["C10:E10"].Merge();
                    InvoiceSheet.Range["C11:E11"].Merge();
                    InvoiceSheet.Range["C12:E12"].Merge();

                    InvoiceSheet.Range["C13:E13"].Merge();
                    InvoiceSheet.Range["C14:E14"].Merge();
                    InvoiceSheet.Range["C15:E15"].Merge();

                    InvoiceSheet.Range["A1:G1"].Merge();

                    InvoiceSheet.Range["A23:B23"].Merge();


                    InvoiceSheet.Range["F18:G18"].Merge();
                    InvoiceSheet.Range["F18:G18"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    InvoiceSheet.Range["F18:G18"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    InvoiceSheet.Range["F20:G20"].Merge();
                    InvoiceSheet.Range["F20:G20"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    InvoiceSheet.Range["F20:G20"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    InvoiceSheet.Range["F21:G21"].Merge();
                    InvoiceSheet.Range["F21:G21"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    InvoiceSheet.Range["F21:G21"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;



                    ///Row Heights

                    InvoiceSheet.Range["A1:G1"].RowHeight = 21;
                    InvoiceSheet.Range["A2:G55"].RowHeight = 12.50;

                    //Column Widths


                    InvoiceSheet.Range["A1:A55"].ColumnWidth = 15;
                    InvoiceSheet.Range["B1:B55"].ColumnWidth = 14.86;
                    InvoiceSheet.Range["C1:D55"].ColumnWidth = 8.43;

                    InvoiceSheet.Range["E1:E55"].ColumnWidth = 11.71;
                    InvoiceSheet.Range["F1:F55"].ColumnWidth = 11.86;
                    InvoiceSheet.Range["G1:G55"].ColumnWidth = 11;

                    /////////Borders

                    //Inv no

                    InvoiceSheet.Range["A2:G2"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["A2:G2"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["F2:G2"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F2:G2"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    //Date

                    InvoiceSheet.Range["F6:G6"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F6:G6"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;
                    

                    //Vertical

                    InvoiceSheet.Range["F2:F22"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F2:F22"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Medium;

                    //Bottom Inv To

                    InvoiceSheet.Range["A15:G15"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["A15:G15"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    //Bottom Job details

                    InvoiceSheet.Range["A22:G22"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["A22:G22"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    //Line Items Header

                    InvoiceSheet.Range["A23:G23"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["A23:G23"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    //--------------------------------

                    //Verticals lines until totals

                    InvoiceSheet.Range["C23:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["C23:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Thin;

                    InvoiceSheet.Range["G2:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["G2:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Medium;

                    //TOTALS

                    InvoiceSheet.Range["A52:E52"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["A52:E52"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["A55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["A55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;


                    InvoiceSheet.Range["F51:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F51:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["F55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["F55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F55:G55"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["F51:F55"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F51:F55"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Medium;

                    InvoiceSheet.Range["F55"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].Color = ExcelKnownColors.Black;
                    InvoiceSheet.Range["F55"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Medium;

                    //--------------------------------------------------------------------------------------
                    //--------------------------------------------------------------------------------------

                    //Fill in the information

                    //Invoice No
                    InvoiceSheet.Range["A1"].Text = "TAX INVOICE";

                    InvoiceSheet.Range["F2"].Text = "Invoice No:";
                    InvoiceSheet.Range["G2"].Number = invoiceCounter;


                    //Date

                    InvoiceSheet.Range["F4"].Text = "Date:";
                    InvoiceSheet.Range["G4"].DateTime = localDate;

                    //Company Information

                    InvoiceSheet.Range["A3"].Text = CompanyInfo.CompanyName;
                    InvoiceSheet.Range["A4"].Text = "PO BOX: 100200";
                    InvoiceSheet.Range["A5"].Text = "SAMPLETOWN";


                    InvoiceSheet.Range["A7"].Text = "VAT:";
                    InvoiceSheet.Range["A8"].Text = "REG NO:";
                    InvoiceSheet.Range["A9"].Text = "TEL:";
                    InvoiceSheet.Range["A10"].Text = "FAX:";
                    InvoiceSheet.Range["A11"].Text = "VENDOR NO:";
                    InvoiceSheet.Range["A12"].Text = "BANKING DETAILS:";


                    InvoiceSheet.Range["C7"].Text = CompanyInfo.Vat;
                    InvoiceSheet.Range["C8"].Text = CompanyInfo.RegistrationNumber;
                    InvoiceSheet.Range["C9"].Text = CompanyInfo.TelNumber;
                    InvoiceSheet.Range["C10"].Text = CompanyInfo.Fax;
                    InvoiceSheet.Range["C11"].Text = CompanyInfo.VendorNumber;
                    InvoiceSheet.Range["C12"].Text = CompanyInfo.CompanyName.Substring(0, Math.Min(19, CompanyInfo.CompanyName.Length));
                    InvoiceSheet.Range["C13"].Text = CompanyInfo.BankName;
                    InvoiceSheet.Range["C14"].Text = CompanyInfo.AccountNumber;
                    InvoiceSheet.Range["C15"].Text = CompanyInfo.BranchCode;


                    //Job Information

                    InvoiceSheet.Range["F16"].Text = "Site Name:";
                    InvoiceSheet.Range["F18"].Text = ProjectInfo.SiteName;
                    InvoiceSheet.Range["F20"].Text = ProjectInfo.ProjectId + "";
                    InvoiceSheet.Range["F21"].Text = ProjectInfo.SiteType.SiteTypeName;


                    //Table Information

                    InvoiceSheet.Range["A17"].Text = "Client Name: ";
                    InvoiceSheet.Range["A18"].Text = "Address: ";

                    InvoiceSheet.Range["A20"].Text = "Att: Accounts";
                    InvoiceSheet.Range["A21"].Text = "Vat No:";
                    InvoiceSheet.Range["A22"].Text = "Registration No: ";

                    InvoiceSheet.Range["C17"].Text = ProjectInfo.Client.ClientName;
                    InvoiceSheet.Range["C18"].Text = ProjectInfo.Client.StreetAddress;

                    InvoiceSheet.Range["C20"].Text = "Accounts";
                    InvoiceSheet.Range["C21"].Text = ProjectInfo.Client.VatNo;
                    InvoiceSheet.Range["C22"].Text = ProjectInfo.Client.CompanyRegNo;

                    //Line Items

                    InvoiceSheet.Range["A23"].Text = "Description";
                    InvoiceSheet.Range["C23"].Text = "Quantity";
                    InvoiceSheet.Range["D23"].Text = "Unit";
                    InvoiceSheet.Range["E23"].Text = "Unit Price";
                    InvoiceSheet.Range["F23"].Text = "Tax";
                    InvoiceSheet.Range["G23"].Text = "Nett Price";

                    //Totals

                    InvoiceSheet.Range["A24"].Text = "PO AMOUNT";
                    InvoiceSheet.Range["E24"].Number = TotalAmount;


                    InvoiceSheet.Range["B25"].Text = "BILL AMOUNT";
                    InvoiceSheet.Range["E25"].Number = TotalAmount;
                    //-------------------------

                    InvoiceSheet.Range["A27"].Text = InitialInvType.InvoiceTypeDescription + "% Claim";
                    // Row 27 repeats the earlier claim for reference and row 28 holds the new one.
                    // VAT, nett price and the totals box below use row 28 only.
                    InvoiceSheet.Range["E27"].Number = InitialClaimAmount; 

                    InvoiceSheet.Range["A28"].Text = "Final "+remainingInvoiceType.InvoiceTypeDescription + "% Claim";
                    InvoiceSheet.Range["E28"].Number = FinalClaimAmount;


                    //-------------
                    InvoiceSheet.Range["F53"].Text = "Net Amount";
                    InvoiceSheet.Range["F54"].Text = "15% VAT:";
                    InvoiceSheet.Range["F55"].Text = "Amount:";
                    InvoiceSheet.Range["A55"].Text = CompanyInfo.ContactPerson;



                    // E51 again sums rows 26 to 50, so with the example figures it shows 375 + 875
                    // = 1250, while the amounts due come from row 28.
                    InvoiceSheet.Range["E51"].Formula = "SUM(E26:E50)";


                    // VAT on the final claim: 875 × 0.15 = 131.25. The nett price in G28 is
                    // written as a fixed number, not a formula.
                    InvoiceSheet.Range["F28"].Formula = "=E28*0.15";

                    InvoiceSheet.Range["G28"].Number = FinalClaimAmount;

                    InvoiceSheet.Range["F51"].Formula = "=F28";

                    InvoiceSheet.Range["G51"].Number = FinalClaimAmount;

                    InvoiceSheet.Range["G53"].Formula = "=G51";
                    InvoiceSheet.Range["G54"].Formula = "=F51";
                    // The amount due is the final claim plus its VAT rounded to two places, so 875
                    // + 131.25 gives 1006.25.
                    InvoiceSheet.Range["G55"].Formula = "=ROUND((G51+F51), 2)";


                    //---------------

                    InvoiceSheet.Range["A1:G55"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignJustify;
                    InvoiceSheet.Range["A1:G55"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignJustify;

                    //Writing to file
                    var stream = new MemoryStream();

                    workbook.SaveAs(stream);

                    stream.Position = 0;
                    FileStreamResult fileStreamResult = new FileStreamResult(stream, "application/excel");

                    // "_Final_" in the name keeps this file apart from the first invoice's file,
                    // which uses the same project id and name parts.
                    string FileName = ProjectInfo.ProjectId + "_" + ProjectInfo.NameForFiles() + "_Final_" + invoiceCounter;

                    fileStreamResult.FileDownloadName = FileName + ".xlsx";

                    //------------------------------

                    var folderName = Path.Combine("Resources", "Invoices", "FinalInvoice");
                    // Final invoices go to a FinalInvoice subfolder under Resources/Invoices,
                    // resolved against the current directory like the first invoice's folder.
                    var pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);

                    InvoicingViewModel cModel = new InvoicingViewModel();

                    cModel.ClientQuoteId = ProjectQuote.ClientQuoteId;
                    cModel.DateSent = localDate;

                    cModel.DatePaid = null;
                    cModel.InvoiceReceiptNumber = null; //because we cant pay yet
                    cModel.ProofOfPaymentId = null;
                    // The new row records the remaining type, so the earlier invoice and this one
                    // carry different type ids for the same quote.
                    cModel.InvoiceTypeId = remainingInvoiceType.InvoiceTypeId;
                    cModel.InvoiceFile = Path.Combine(pathToSave, fileStreamResult.FileDownloadName);

                    var clientInvoice = _mapper.Map<Invoice>(cModel);

                    _repository.Add(clientInvoice);

                    // As in GenerateInitial, the file is written only after the record saves, and
                    // the download is returned in either case.
                    if (await _repository.SaveChangesAsync())
                    {
                        var fileName = cModel.InvoiceFile;
                        var fullPath = Path.Combine(pathToSave, fileName);

                        using (var Fstream = new FileStream(fullPath, FileMode.Create))
                        {
                            workbook.SaveAs(Fstream);
                        }
                    }

                    return fileStreamResult;
                }//Using ends

            }
            catch (Exception r)
            {
                // Exceptions from parsing, missing related data, image or folder paths, or
                // spreadsheet calls all become a 500 carrying the exception message.
                return StatusCode(500, r.Message);
            }
        }

    }
}
