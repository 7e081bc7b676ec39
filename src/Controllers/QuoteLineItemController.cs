/*
 * Serves an API controller that lists priced line items for a site type and package type, and
 * builds a three-sheet Excel quotation for a project. CreateDoc checks the item counts and loads
 * the project details through the repository. It counts the project's existing quotes through the
 * database context, then writes a cover sheet, a pricing sheet filled row by row from the request
 * lists, and a summary sheet whose cells pull values from the other two sheets by formula. The
 * finished workbook is saved to a memory stream for download, a quote record is stored, the
 * workbook is written to disk, and one line-item record is stored per request item. The formulas
 * depend on the sheet names and on fixed row positions.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Syncfusion.Drawing;
using Syncfusion.XlsIO;
using static Syncfusion.XlsIO.ExcelVersion;

namespace WelteLin.Controllers
{
    /// <summary>
    /// Routes resolve under api/QuoteLineItem. ApiController binds complex action parameters from
    /// the request body and answers with an automatic 400 when model validation fails, before the
    /// action runs.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class QuoteLineItemController : ControllerBase
    {
        /// <summary>
        /// Used directly only to count a project's existing quotes in CreateDoc. Every other read
        /// and write goes through _repository.
        /// </summary>
        private readonly AppDBContext _appDbContext;
        /// <summary>
        /// Supplies the site-type line items and the project details, and stores the new quote and
        /// its line-item entities through Add and SaveChangesAsync.
        /// </summary>
        private readonly IRepository _repository;
        /// <summary>
        /// Maps in both directions: repository results to response view models, and request-side
        /// view models to the entities that get stored.
        /// </summary>
        private readonly IMapper _mapper;
        /// <summary>
        /// All three dependencies arrive through constructor injection and are only read after
        /// construction.
        /// </summary>
        public QuoteLineItemController(AppDBContext appDbContext, IRepository repository, IMapper mapper)
        {
            _appDbContext = appDbContext;
            _repository = repository;
            _mapper = mapper;
        }

        /// <summary>
        /// GET api/QuoteLineItem/{SiteTypeName}/{PackageTypeName} returns the line items and prices
        /// for that pairing. Both route segments are passed unchanged to the repository.
        /// </summary>
        [HttpGet("{SiteTypeName}/{PackageTypeName}")]
        public async Task<ActionResult<GetLineItemPricesViewModel[]>> Get(string SiteTypeName , string PackageTypeName)
        {
            try
            {
                // The repository does the filtering by site type and package type. This action
                // only maps and returns the result.
                var results = await _repository.GetSiteTypeLineItems(SiteTypeName ,PackageTypeName);
                // Mapping to an array converts the collection element by element, so an empty
                // repository result gives an empty JSON array.
                return _mapper.Map<GetLineItemPricesViewModel[]>(results);
            }
            catch (Exception e)
            {
                // The exception message is returned verbatim as the body of the 500 response.
                return this.StatusCode(500, $"{e.Message}");
            }
        }

        /// <summary>
        /// POST api/QuoteLineItem/CreateQuote builds the quotation workbook and returns it as an
        /// .xlsx download. DisableRequestSizeLimit removes the server's body size cap for this
        /// action only.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("CreateQuote")]
        public async Task<ActionResult> CreateDoc(QuotingCreatingViewModel model)
        {
            // Failures that the per-item handlers further down do not catch all end in the outer
            // catch and a bare 500. Examples are a null list in the model, a project that is not
            // found, and a missing image file.
            try
            {
                // The pricing sheet has rows 6 to 12 for program management and rows 14 and 15 for design packages.
                if (model.ProgramManagent.Count > 7 || model.DesignPackages.Count > 2)
                {
                    // Rejects the request before any work is done. With 8 program management
                    // items, the eighth would land on row 13 and overwrite the DESIGN PACKAGES
                    // heading. With 3 design packages, the third would land on row 16, the BUILD
                    // PACKAGES heading.
                    return BadRequest("Too many program management or design package items for the quotation.");
                }
                // Supplies every project value on the cover: region, BS number, site name, mast
                // type, design load, container type and site size. It also supplies the project id
                // and file-name part used later. A null result makes the first cover write below
                // throw.
                var ProjectDetails = await _repository.GetProjectDetailsAsync(model.projectId);
                // A single timestamp is taken so that the cover date, both summary sheet dates and
                // the stored quote date all hold the same value.
                DateTime localDate = DateTime.Now;
                // The engine owns the workbook for the whole block. Both saves, to the memory
                // stream and to disk, happen inside it. The returned stream is already filled by
                // then, so the download does not depend on the engine after disposal.
                using (ExcelEngine excelEngine = new ExcelEngine())
                {
                    //Set the default application version as Excel 2016
                    IApplication application = excelEngine.Excel;
                    // The default version decides the format SaveAs writes, which here matches the
                    // .xlsx name given to the download.
                    application.DefaultVersion = ExcelVersion.Excel2016;

                    //Create Excel workbook
                    IWorkbook workbook = application.Workbooks.Create(1);

                    //Create Cover Sheet
                    IWorksheet CoverWorksheet = workbook.Worksheets.Create("Cover");
                    
                    //Add Cover Image        
                    using FileStream mirirexImg = new FileStream(".//Resources/Quotation.png", FileMode.Open, FileAccess.Read);
                    // Anchors the cover image at row 2, column 1. The using declaration above
                    // keeps the file open until the enclosing block ends. The path is resolved
                    // against the process working directory, so a missing file throws before any
                    // cell is written.
                    IPictureShape vShape = CoverWorksheet.Pictures.AddPicture(2, 1, mirirexImg);

                    //Determine the quote number
                    var query = _appDbContext.ClientQuote.Where(x=>x.ProjectId == model.projectId);
                    // Counts the quotes already stored for this project by enumerating them: 0
                    // before the project's first quote, 2 when two exist. The new record is added
                    // only later, so this count becomes the new quote's revision on the cover, its
                    // stored ClientQuoteNumber and the suffix of its file name.
                    int quoteCounter = 0;
                    // Enumerating runs the query and loads each matching row only to increment the
                    // counter.
                    foreach(ClientQuote quote in query)
                    {
                        quoteCounter++;
                    }

                    //Cover Sheet Details 
                    CoverWorksheet.Range["A2"].Text = "Quotation";       
                    // The text goes into A2 before the merge. A merged range shows its top-left
                    // cell's value, so the title spans columns A to G.
                    CoverWorksheet.Range["A2:G2"].Merge();                    
                    CoverWorksheet.Range["A2:G2"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    CoverWorksheet.Range["A2:G2"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;
                    CoverWorksheet.Range["A2:G2"].CellStyle.Font.Bold = true;
                    CoverWorksheet.Range["A2:G2"].CellStyle.Font.Size = 20;
                    // RowHeight on a multi-column range sets the height of the row it covers, row
                    // 2 here.
                    CoverWorksheet.Range["A2:G2"].RowHeight = 81.75;
                    CoverWorksheet.Range["A1:G1"].RowHeight = 28.50;

                    // Each label sits in column A, merged across A:C, on even rows 4 to 18 and 24
                    // to 30. Its value goes into column D of the same row, merged across D:G,
                    // further down. The summary sheet reads A4, A6, A8, A24, A26 and A28 and
                    // several D cells by address. The pricing sheet reads D6 and D8. Moving any of
                    // these rows breaks those formulas.
                    CoverWorksheet.Range["A4"].Text = "Region";       
                    CoverWorksheet.Range["A4:C4"].Merge();                    
                    CoverWorksheet.Range["A4:C4"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    CoverWorksheet.Range["A6"].Text = "BS number";       
                    CoverWorksheet.Range["A6:C6"].Merge();                    
                    CoverWorksheet.Range["A6:C6"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    CoverWorksheet.Range["A8"].Text = "Site Name";       
                    CoverWorksheet.Range["A8:C8"].Merge();                    
                    CoverWorksheet.Range["A8:C8"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    CoverWorksheet.Range["A10"].Text = "Budget Code";       
                    CoverWorksheet.Range["A10:C10"].Merge();                    
                    CoverWorksheet.Range["A10:C10"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    CoverWorksheet.Range["A12"].Text = "Mast Type";       
                    CoverWorksheet.Range["A12:C12"].Merge();                    
                    CoverWorksheet.Range["A12:C12"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    CoverWorksheet.Range["A14"].Text = "Design Load";       
                    CoverWorksheet.Range["A14:C14"].Merge();                    
                    CoverWorksheet.Range["A14:C14"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    CoverWorksheet.Range["A16"].Text = "Equipment Housing";       
                    CoverWorksheet.Range["A16:C16"].Merge();                    
                    CoverWorksheet.Range["A16:C16"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    CoverWorksheet.Range["A18"].Text = "Site Size";       
                    CoverWorksheet.Range["A18:C18"].Merge();                    
                    CoverWorksheet.Range["A18:C18"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    
                    // The contractor section heading spans the full width A:G, unlike the A:C
                    // label cells below it.
                    CoverWorksheet.Range["A22"].Text = "CONTRACTOR DETAILS";       
                    CoverWorksheet.Range["A22:G22"].Merge();                    
                    CoverWorksheet.Range["A22:G22"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    CoverWorksheet.Range["A24"].Text = "Name";       
                    CoverWorksheet.Range["A24:C24"].Merge();                    
                    CoverWorksheet.Range["A24:C24"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    
                    CoverWorksheet.Range["A26"].Text = "Quotation Number";       
                    CoverWorksheet.Range["A26:C26"].Merge();                    
                    CoverWorksheet.Range["A26:C26"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    CoverWorksheet.Range["A28"].Text = "Date of Quotation";       
                    CoverWorksheet.Range["A28:C28"].Merge();                    
                    CoverWorksheet.Range["A28:C28"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    CoverWorksheet.Range["A30"].Text = "Quotation Revision";       
                    CoverWorksheet.Range["A30:C30"].Merge();                    
                    CoverWorksheet.Range["A30:C30"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;

                    //Edit Cover Sheet
                    CoverWorksheet.Range["A4:C18"].CellStyle.Font.Bold = true;       
                    CoverWorksheet.Range["A4:C18"].CellStyle.Font.Italic = true;          
                    CoverWorksheet.Range["A4:C18"].CellStyle.Font.RGBColor = Color.FromArgb(0, 112, 192);    
                    CoverWorksheet.Range["A4:C18"].CellStyle.Font.Size = 14;

                    // Bold and size 14 cover the whole contractor block, values included. Italic
                    // and the font colour apply only to the label columns A:C. The heading row is
                    // then raised to size 16, which overrides the 14 set just before.
                    CoverWorksheet.Range["A22:G30"].CellStyle.Font.Bold = true;       
                    CoverWorksheet.Range["A22:C30"].CellStyle.Font.Italic = true;          
                    CoverWorksheet.Range["A22:C30"].CellStyle.Font.RGBColor = Color.FromArgb(0, 112, 192);    
                    CoverWorksheet.Range["A22:G30"].CellStyle.Font.Size = 14;
                    CoverWorksheet.Range["A22:G22"].CellStyle.Font.Size = 16;


                    // Row 20 is a banner merged across the full width, with a coloured fill and
                    // white bold italic text. It sits between the project details and the
                    // contractor details.
                    CoverWorksheet.Range["A20"].Text = "QUOTATION FOR GF MACRO BTS";
                    CoverWorksheet.Range["A20:G20"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    CoverWorksheet.Range["A20:G20"].CellStyle.Color = Color.FromArgb(0, 112, 192);
                    CoverWorksheet.Range["A20:G20"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;
                    CoverWorksheet.Range["A20:G20"].Merge();
                    CoverWorksheet.Range["A20:G20"].CellStyle.Font.Size = 18;
                    CoverWorksheet.Range["A20:G20"].CellStyle.Font.RGBColor = Color.White;
                    CoverWorksheet.Range["A20:G20"].CellStyle.Font.Bold = true;       
                    CoverWorksheet.Range["A20:G20"].CellStyle.Font.Italic = true;    

                    // Each value fills D:G beside its label, with a grey fill and centred text.
                    // Region, site name, mast type, design load, container type and site size are
                    // copied as text from the project record.
                    CoverWorksheet.Range["D4"].Text = ProjectDetails.Region;     
                    CoverWorksheet.Range["D4:G4"].Merge();                    
                    CoverWorksheet.Range["D4:G4"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    CoverWorksheet.Range["D4:G4"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D4:G4"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    // Written as a number rather than as text. The pricing sheet and the summary
                    // sheet both show this value through =Cover!D6.
                    CoverWorksheet.Range["D6"].Number = (double)ProjectDetails.BsNumber;      
                    CoverWorksheet.Range["D6:G6"].Merge();                    
                    CoverWorksheet.Range["D6:G6"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    CoverWorksheet.Range["D6:G6"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D6:G6"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    CoverWorksheet.Range["D8"].Text = ProjectDetails.SiteName;     
                    CoverWorksheet.Range["D8:G8"].Merge();                    
                    CoverWorksheet.Range["D8:G8"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    CoverWorksheet.Range["D8:G8"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D8:G8"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    // The budget code is a fixed placeholder text and is not read from the
                    // project.
                    CoverWorksheet.Range["D10"].Text = "T.B.C";     
                    CoverWorksheet.Range["D10:G10"].Merge();                    
                    CoverWorksheet.Range["D10:G10"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    CoverWorksheet.Range["D10:G10"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D10:G10"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    CoverWorksheet.Range["D12"].Text = ProjectDetails.MastType;     
                    CoverWorksheet.Range["D12:G12"].Merge();                    
                    CoverWorksheet.Range["D12:G12"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    CoverWorksheet.Range["D12:G12"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D12:G12"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    CoverWorksheet.Range["D14"].Text = ProjectDetails.DesignLoad;     
                    CoverWorksheet.Range["D14:G14"].Merge();                    
                    CoverWorksheet.Range["D14:G14"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    CoverWorksheet.Range["D14:G14"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D14:G14"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    // The Equipment Housing row is filled from the project's ContainerType.
                    CoverWorksheet.Range["D16"].Text = ProjectDetails.ContainerType;     
                    CoverWorksheet.Range["D16:G16"].Merge();                    
                    CoverWorksheet.Range["D16:G16"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    CoverWorksheet.Range["D16:G16"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D16:G16"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;


                    CoverWorksheet.Range["D18"].Text = ProjectDetails.SiteSize;     
                    CoverWorksheet.Range["D18:G18"].Merge();                    
                    CoverWorksheet.Range["D18:G18"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    CoverWorksheet.Range["D18:G18"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D18:G18"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    // The contractor name is a fixed string. The summary sheet shows it through
                    // =Cover!D24.
                    CoverWorksheet.Range["D24"].Text = "Minedor Construction (Pty) Ltd.";     
                    CoverWorksheet.Range["D24:G24"].Merge();                    
                    CoverWorksheet.Range["D24:G24"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;  
                    CoverWorksheet.Range["D24:G24"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D24:G24"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;
                
                    // Quotation Number shows the number sent in the request. It is separate from
                    // quoteCounter, and the stored quote record gets quoteCounter as its
                    // ClientQuoteNumber, not this value.
                    CoverWorksheet.Range["D26"].Number = model.ClientQuoteNumber;     
                    CoverWorksheet.Range["D26:G26"].Merge();                    
                    CoverWorksheet.Range["D26:G26"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;  
                    CoverWorksheet.Range["D26:G26"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D26:G26"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    // Written through the DateTime property, so the cell holds a date value rather
                    // than text.
                    CoverWorksheet.Range["D28"].DateTime = localDate;     
                    CoverWorksheet.Range["D28:G28"].Merge();                    
                    CoverWorksheet.Range["D28:G28"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;   
                    CoverWorksheet.Range["D28:G28"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D28:G28"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    // The revision is the number of quotes that existed before this one. The first
                    // quote for a project shows 0.
                    CoverWorksheet.Range["D30"].Number = quoteCounter;      
                    CoverWorksheet.Range["D30:G30"].Merge();                    
                    CoverWorksheet.Range["D30:G30"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;   
                    CoverWorksheet.Range["D30:G30"].CellStyle.Color = Color.FromArgb(191,191,191);
                    CoverWorksheet.Range["D30:G30"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    //Format user details cells
                    CoverWorksheet.Range["D4:G18"].CellStyle.Font.Bold = true;    
                    CoverWorksheet.Range["D4:G18"].CellStyle.Font.Size = 14;
                    // These two lines repeat the alignment already applied label by label, for the
                    // whole label block at once.
                    CoverWorksheet.Range["A4:C18"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;  
                    CoverWorksheet.Range["A4: C18"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    //Cover Page Formatting
                    CoverWorksheet.Range["A1:G31"].CellStyle.Font.FontName = "Century Gothic";   
                    // ColumnWidth on a range sets the width of every column it spans, A to G here,
                    // each to 13.57.
                    CoverWorksheet.Range["A1:G31"].ColumnWidth = 13.57;
                    // Row heights are applied in order, and a later call wins for the same row.
                    // Rows 4 to 14 get 20, and rows 16 and 18 are made taller for their longer
                    // values.
                    CoverWorksheet.Range["A4:G14"].RowHeight = 20;      
                    CoverWorksheet.Range["A16:G16"].RowHeight = 33.50;
                    CoverWorksheet.Range["A18:G18"].RowHeight = 35.50;      
                    CoverWorksheet.Range["A20:G20"].RowHeight = 33;
                    CoverWorksheet.Range["A21:G31"].RowHeight = 20;
                    // Wrapping lets long project values break within the fixed column widths
                    // instead of spilling into neighbouring cells.
                    CoverWorksheet.Range["A1:G31"].CellStyle.WrapText = true;

                    //Print Area
                    CoverWorksheet.PageSetup.PrintArea = "A1:H32";
                    
                    ///////////////////////////////////////////////////////
                    ///Create the package pricing sheet
                    ///////////////////////////////////////////////////////
                    IWorksheet PackagePricingSheet = workbook.Worksheets.Create("PackagePricing");
                    
                    //Print Area
                    PackagePricingSheet.PageSetup.PrintArea = "A1:G73";

                    //Set Site name and bsNumber colors
                    PackagePricingSheet.Range["D1:D2"].CellStyle.Color = Color.FromArgb(0, 112, 192);             

                    //Set color of the line titles
                    PackagePricingSheet.Range["A4:G4"].CellStyle.Color = Color.FromArgb(0, 112, 192);
                    // Grey bands mark the three section heading rows 5, 13 and 16. The item loops
                    // and SUM formulas below assume these same row numbers.
                    PackagePricingSheet.Range["A5:G5"].CellStyle.Color = Color.FromArgb(191, 191, 191);
                    PackagePricingSheet.Range["A13:G13"].CellStyle.Color = Color.FromArgb(191, 191, 191);
                    PackagePricingSheet.Range["A16:G16"].CellStyle.Color = Color.FromArgb(191, 191, 191);
                    //Set the calculation area colors
                    PackagePricingSheet.Range["E6:E73"].CellStyle.Color = Color.FromArgb(191, 191, 191);

                    //Set sheet font
                    PackagePricingSheet.Range["A1:G73"].CellStyle.Font.FontName = "Century Gothic";

                    //Font properties for special rows
                    PackagePricingSheet.Range["A1:G5"].CellStyle.Font.Bold = true;
                    // Bold applies to the section heading rows, in addition to the header block
                    // A1:G5 set just before.
                    PackagePricingSheet.Range["A13:G13"].CellStyle.Font.Bold = true;
                    PackagePricingSheet.Range["A16:G16"].CellStyle.Font.Bold = true;                   

                    // The site name and BS number rows at the top are shown large. The item table
                    // from row 4 down uses size 11.
                    PackagePricingSheet.Range["A1:G2"].CellStyle.Font.Size = 18;
                    PackagePricingSheet.Range["A4:G73"].CellStyle.Font.Size = 11;

                    // Labels in A:C take the coloured font. The value cells D1:G2 use white text
                    // on their coloured fill.
                    PackagePricingSheet.Range["A1:C2"].CellStyle.Font.RGBColor = Color.FromArgb(0, 112, 192);     
                    PackagePricingSheet.Range["D1:G2"].CellStyle.Font.RGBColor = Color.White;    
                    PackagePricingSheet.Range["A4:G4"].CellStyle.Font.RGBColor = Color.White;
                    
                    //Merge site details and line title cells
                    PackagePricingSheet.Range["A1:C1"].Merge();
                    PackagePricingSheet.Range["A2:C2"].Merge();
                    PackagePricingSheet.Range["D1:G1"].Merge();
                    PackagePricingSheet.Range["D2:G2"].Merge();
                    // Section headings are merged across A:F only, so column G on rows 5, 13 and
                    // 16 stays free for the section subtotal formulas.
                    PackagePricingSheet.Range["A5:F5"].Merge();
                    PackagePricingSheet.Range["A13:F13"].Merge();
                    PackagePricingSheet.Range["A16:F16"].Merge();

                    //Format the pricing sheet cell sizes
                    PackagePricingSheet.Range["A1:G4"].RowHeight = 30;
                    PackagePricingSheet.Range["A5:G5"].RowHeight = 16.50;
                    // Rows 6 to 12 hold the program management items and rows 14 to 15 the design
                    // items. Rows 17 to 73 are pre-sized for build items. Rows 14 and 15 are first
                    // set to 16.50 and then to 33.75, and the later value is the one kept.
                    PackagePricingSheet.Range["A6:G12"].RowHeight = 33.75;
                    PackagePricingSheet.Range["A14:G15"].RowHeight = 16.50;
                    PackagePricingSheet.Range["A6:G12"].RowHeight = 33.75;
                    PackagePricingSheet.Range["A16:G16"].RowHeight = 16.50;
                    PackagePricingSheet.Range["A14:G15"].RowHeight = 33.75;
                    PackagePricingSheet.Range["A17:G73"].RowHeight = 33.75;

                    //Column Width
                    PackagePricingSheet.Range["A1:A73"].ColumnWidth = 17;       
                    // Column C is the widest because it holds the item names. D to F hold the
                    // short unit, price and quantity values.
                    PackagePricingSheet.Range["B1:B73"].ColumnWidth = 36.29;       
                    PackagePricingSheet.Range["C1:C73"].ColumnWidth = 56;       
                    PackagePricingSheet.Range["D1:D73"].ColumnWidth = 10.43;       
                    PackagePricingSheet.Range["E1:E73"].ColumnWidth = 12;       
                    PackagePricingSheet.Range["F1:F73"].ColumnWidth = 10.29;       
                    PackagePricingSheet.Range["G1:G73"].ColumnWidth = 16.43;

                    //Setting main heading borders
                    PackagePricingSheet.Range["A4:G4"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    PackagePricingSheet.Range["A4:G4"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;

                    PackagePricingSheet.Range["A4:G4"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    PackagePricingSheet.Range["A4:G4"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    // Borders, fills and fonts on this sheet all stop at row 73, the same last row
                    // as the print area.
                    PackagePricingSheet.Range["A5:G73"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    PackagePricingSheet.Range["A5:G73"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Thin;

                    PackagePricingSheet.Range["B4:B73"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    PackagePricingSheet.Range["B4:B73"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Medium;

                    PackagePricingSheet.Range["B4:B73"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].Color = ExcelKnownColors.Black;
                    PackagePricingSheet.Range["B4:B73"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Medium;

                    // Thin side edges on the number columns D to G, from the first item row down,
                    // separate unit, price, quantity and total.
                    PackagePricingSheet.Range["D6:G73"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    PackagePricingSheet.Range["D6:G73"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Thin;

                    PackagePricingSheet.Range["D6:G73"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].Color = ExcelKnownColors.Black;
                    PackagePricingSheet.Range["D6:G73"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Thin;

                    PackagePricingSheet.Range["C4:G5"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    PackagePricingSheet.Range["C4:G5"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Thin;

                    PackagePricingSheet.Range["C4:G5"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].Color = ExcelKnownColors.Black;
                    PackagePricingSheet.Range["C4:G5"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Thin;

                    //Insert site details
                    PackagePricingSheet.Range["A1:C1"].Text = "Site Name:";
                    // Only the labels are written here. The matching values in D1 and D2 come from
                    // cover formulas set after the item loops.
                    PackagePricingSheet.Range["A2:C2"].Text = "BS number:";  

                    //Insert the pricing sheet Headings
                    PackagePricingSheet.Range["A4"].Text = "SAP Material Id";
                    PackagePricingSheet.Range["B4"].Text = "Material Number Used by Vendor";
                    PackagePricingSheet.Range["C4"].Text = "Packages";
                    PackagePricingSheet.Range["D4"].Text = "Unit";
                    PackagePricingSheet.Range["E4"].Text = "Unit Price";
                    PackagePricingSheet.Range["F4"].Text = "Quantity";
                    PackagePricingSheet.Range["G4"].Text = "Total";
                    PackagePricingSheet.Range["A5:F5"].Text = "PROGRAM MANAGEMENT";

                    //Setting the line title area
                    PackagePricingSheet.Range["A13:F13"].Text = "DESIGN PACKAGES";
                    // These heading texts sit on rows 13 and 16. The loops below write items only
                    // between and after these rows.
                    PackagePricingSheet.Range["A16:F16"].Text = "BUILD PACKAGES";
                    
                    // The program management subtotal sums rows 6 to 12, the full block the count
                    // check allows. Unused rows hold nothing and add nothing.
                    PackagePricingSheet.Range["G5"].Formula = "SUM(G6:G12)";
                    // LineCount is the sheet row being written. It starts on the first row under
                    // the PROGRAM MANAGEMENT heading.
                    int LineCount = 6;
                    //Program Management Sum
                    foreach (var programManagement in model.ProgramManagent)
                    {
                        // Each item fills one row: the ids, name and unit as text, the price and
                        // quantity as numbers, and a row total formula in column G. For an item on
                        // row 6 with price 250 and quantity 4, G6 holds F6*E6 and evaluates to
                        // 1000.
                        PackagePricingSheet.Range["A"+LineCount.ToString()].Text = programManagement.SapMaterialId;
                        PackagePricingSheet.Range["B"+LineCount.ToString()].Text = programManagement.VendorMaterialNumber;
                        PackagePricingSheet.Range["C"+LineCount.ToString()].Text = programManagement.LineItemName;
                        PackagePricingSheet.Range["D"+LineCount.ToString()].Text = programManagement.UnitName;
                        PackagePricingSheet.Range["E"+LineCount.ToString()].Number = programManagement.Price;
                        // The quantity is cast because the Number property takes a double.
                        PackagePricingSheet.Range["F"+LineCount.ToString()].Number = (double)programManagement.quantity;
                        PackagePricingSheet.Range["G"+LineCount.ToString()].Formula = "F"+LineCount.ToString()+"*E"+LineCount.ToString();
                        // Advancing the row after each item keeps the items contiguous. The count
                        // check guarantees this loop stops at row 12 at the latest.
                        LineCount++;
                    }
                    
                    // The design subtotal sums the two rows reserved under the DESIGN PACKAGES
                    // heading.
                    PackagePricingSheet.Range["G13"].Formula = "SUM(G14:G15)";
                    // Resets to the first row under the DESIGN PACKAGES heading. Only rows 14 and
                    // 15 are used, because at most two design items pass the count check.
                    LineCount = 14;
                    //Design Packages sum
                    foreach(var DesignPackage in model.DesignPackages)
                    {                    
                        // Same row layout and row total formula as the program management items.
                        PackagePricingSheet.Range["A"+LineCount.ToString()].Text = DesignPackage.SapMaterialId;
                        PackagePricingSheet.Range["B"+LineCount.ToString()].Text = DesignPackage.VendorMaterialNumber;
                        PackagePricingSheet.Range["C"+LineCount.ToString()].Text = DesignPackage.LineItemName;
                        PackagePricingSheet.Range["D"+LineCount.ToString()].Text = DesignPackage.UnitName;
                        PackagePricingSheet.Range["E"+LineCount.ToString()].Number = DesignPackage.Price;
                        PackagePricingSheet.Range["F"+LineCount.ToString()].Number = (double)DesignPackage.quantity;
                        PackagePricingSheet.Range["G"+LineCount.ToString()].Formula = "F"+LineCount.ToString()+"*E"+LineCount.ToString();
                        LineCount++;
                    }

                    // Build rows start at 17, below the BUILD PACKAGES heading on row 16. The
                    // package-type items come first, and the build packages continue from wherever
                    // LineCount stops, so both lists share one contiguous block with no cap on its
                    // length.
                    LineCount = 17;
                    //Mast type store before the line items loaded lineitems 
                    foreach(var packageTypeLineItem in model.packageTypeLineItems)
                    {  
                        // Same row layout as the sections above, so the build subtotal can sum
                        // column G of this block.
                        PackagePricingSheet.Range["A"+LineCount.ToString()].Text = packageTypeLineItem.SapMaterialId;
                        PackagePricingSheet.Range["B"+LineCount.ToString()].Text = packageTypeLineItem.VendorMaterialNumber;
                        PackagePricingSheet.Range["C"+LineCount.ToString()].Text = packageTypeLineItem.LineItemName;
                        PackagePricingSheet.Range["D"+LineCount.ToString()].Text = packageTypeLineItem.UnitName;
                        PackagePricingSheet.Range["E"+LineCount.ToString()].Number = packageTypeLineItem.Price;
                        PackagePricingSheet.Range["F"+LineCount.ToString()].Number = (double)packageTypeLineItem.quantity;
                        PackagePricingSheet.Range["G"+LineCount.ToString()].Formula = "F"+LineCount.ToString()+"*E"+LineCount.ToString();
                        LineCount++;
                    }


                    // LineCount is not reset here, so build packages follow straight after the
                    // last package-type item.
                    foreach(var BuildPackages in model.BuildPackages)
                    {  
                        PackagePricingSheet.Range["A"+LineCount.ToString()].Text = BuildPackages.SapMaterialId;
                        PackagePricingSheet.Range["B"+LineCount.ToString()].Text = BuildPackages.VendorMaterialNumber;
                        PackagePricingSheet.Range["C"+LineCount.ToString()].Text = BuildPackages.LineItemName;
                        PackagePricingSheet.Range["D"+LineCount.ToString()].Text = BuildPackages.UnitName;
                        PackagePricingSheet.Range["E"+LineCount.ToString()].Number = BuildPackages.Price;
                        PackagePricingSheet.Range["F"+LineCount.ToString()].Number = (double)BuildPackages.quantity;
                        PackagePricingSheet.Range["G"+LineCount.ToString()].Formula = "F"+LineCount.ToString()+"*E"+LineCount.ToString();
                        LineCount++;
                    }
                    // LineCount now points one row past the last written item, so the range
                    // includes one empty row, which adds nothing. With 3 package-type items and 2
                    // build packages, rows 17 to 21 are filled, LineCount is 22 and the formula is
                    // SUM(G17:G22). With both lists empty it is SUM(G17:G17). Items past row 73
                    // still get formulas but fall outside the formatted and printed area.
                    PackagePricingSheet.Range["G16"].Formula = "SUM(G17:G"+LineCount.ToString()+")";
                    
                    //Formulaes
                    PackagePricingSheet.Range["D1:G2"].Formula = "=Cover!D8";     
                    PackagePricingSheet.Range["D2:G2"].Formula = "=Cover!D6";     

                    // Centres the title block and the two section heading rows, 13 and 16. The
                    // item rows keep their default alignment.
                    PackagePricingSheet.Range["A1:G5"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;  
                    PackagePricingSheet.Range["A1:G5"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter; 
                    PackagePricingSheet.Range["A13:G13"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;  
                    PackagePricingSheet.Range["A13:G13"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;
                    PackagePricingSheet.Range["A16:G16"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;  
                    PackagePricingSheet.Range["A16:G16"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    ///////////////////////////////////////////
                    ///Create Summary Page
                    ////////////////////////////////////////////
                    IWorksheet CivilWorksheet = workbook.Worksheets.Create("Civil - Summary");

                    //Add Borders
                    CivilWorksheet.Range["A1:G1"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    // Row 1 gets a thin bottom edge and a coloured fill, set in the colour block
                    // below. It is an empty band above the detail rows 3 to 13.
                    CivilWorksheet.Range["A1:G1"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Thin;


                    // Row 15 is the ACTIVITY/TOTAL header. Rows 17, 19, 21 and 23 are the four
                    // section rows, with spacer rows between them. The borders and fills below
                    // follow that layout.
                    CivilWorksheet.Range["A15:G15"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    CivilWorksheet.Range["A15:G15"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Medium;


                    // A right edge on column F, from row 15 to 23, separates the activity labels
                    // from the amounts in column G.
                    CivilWorksheet.Range["F15:F23"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Thin;
                    CivilWorksheet.Range["A17:G17"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thin;
                    CivilWorksheet.Range["A17:G17"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Thin;

                    CivilWorksheet.Range["A19:G19"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thin;
                    CivilWorksheet.Range["A19:G19"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Thin;

                    CivilWorksheet.Range["A21:G21"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thin;
                    CivilWorksheet.Range["A21:G21"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Thin;

                    CivilWorksheet.Range["A23:G23"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thin;
                    CivilWorksheet.Range["A23:G23"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Thin;

                    // Row 30 is the grand total row, bordered top and bottom and filled like the
                    // header row.
                    CivilWorksheet.Range["A30:G30"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    CivilWorksheet.Range["A30:G30"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thin;
                    CivilWorksheet.Range["A30:G30"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Thin;

                    //Total Borders
                    CivilWorksheet.Range["G26:G30"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    // Column G from the subtotal row 26 to the total row 30 is boxed on both sides
                    // to frame the money figures.
                    CivilWorksheet.Range["G26:G30"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Thin;

                    CivilWorksheet.Range["G26:G30"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].Color = ExcelKnownColors.Black;
                    CivilWorksheet.Range["G26:G30"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Thin;
                    
                    //Bottoms
                    CivilWorksheet.Range["B32:C32"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    // Top edges on rows 32 and 36 act as signature and date lines in two blocks:
                    // B:C for the contractor and E:G for the approver.
                    CivilWorksheet.Range["B32:C32"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thin;

                    CivilWorksheet.Range["E32:G32"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    CivilWorksheet.Range["E32:G32"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thin;

                    CivilWorksheet.Range["B36:C36"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    CivilWorksheet.Range["B36:C36"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thin;

                    CivilWorksheet.Range["E36:G36"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    CivilWorksheet.Range["E36:G36"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thin;

                    // A medium bottom edge on row 37 closes the signed area, inside the A1:G38
                    // print area.
                    CivilWorksheet.Range["A37:G37"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    CivilWorksheet.Range["A37:G37"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Medium;

                    //Add Colors
                    CivilWorksheet.Range["A1:G1"].CellStyle.Color = Color.FromArgb(0, 112, 192);   
                    // The header row 15 and the total row 30 share row 1's fill. The white text
                    // for both is set in the font section.
                    CivilWorksheet.Range["A15:G15"].CellStyle.Color = Color.FromArgb(0, 112, 192);
                    CivilWorksheet.Range["A30:G30"].CellStyle.Color = Color.FromArgb(0, 112, 192);

                    CivilWorksheet.Range["A17:G17"].CellStyle.Color = Color.FromArgb(191, 191, 191);
                    CivilWorksheet.Range["A19:G19"].CellStyle.Color = Color.FromArgb(191, 191, 191);
                    CivilWorksheet.Range["A21:G21"].CellStyle.Color = Color.FromArgb(191, 191, 191);
                    CivilWorksheet.Range["A23:G23"].CellStyle.Color = Color.FromArgb(191, 191, 191);
                    // The subtotal row uses a darker fill than the section rows. Its white text is
                    // set further down.
                    CivilWorksheet.Range["A26:G26"].CellStyle.Color = Color.FromArgb(128, 128, 128);
                    

                    ///Print Area Setup
                    CivilWorksheet.PageSetup.PrintArea = "A1:G38";

                    /////////////
                    //Add Signature
                    ////////////
                    using FileStream ContractorSignatureIMG = new FileStream(".//Resources/ContractorSignature.png", FileMode.Open, FileAccess.Read);
                    // The row 1, column 1 anchor is overridden right away by the explicit size and
                    // the Top and Left offsets, which move the signature image down into the
                    // signature area.
                    IPictureShape csShape = CivilWorksheet.Pictures.AddPicture(1, 1, ContractorSignatureIMG);
                    csShape.Height = 65;
                    csShape.Width = 100;
                    csShape.Top = 605;
                    csShape.Left = 130;

                    //Apply the row height
                    CivilWorksheet.Range["A1:G1"].RowHeight = 22.50;    
                    // Fixed heights for the header band and the ACTIVITY header row.
                    CivilWorksheet.Range["A15:G15"].RowHeight = 21.75;     

                    // The section rows and the total row are 18 high. The spacer rows 16, 18, 20,
                    // 22 and 29 below are 13.5 high.
                    CivilWorksheet.Range["A17:G17"].RowHeight = 18;  
                    CivilWorksheet.Range["A19:G19"].RowHeight = 18;  
                    CivilWorksheet.Range["A21:G21"].RowHeight = 18;  
                    CivilWorksheet.Range["A23:G23"].RowHeight = 18;  
                    CivilWorksheet.Range["A30:G30"].RowHeight = 18;  

                    CivilWorksheet.Range["A16:G16"].RowHeight = 13.50;  
                    CivilWorksheet.Range["A18:G18"].RowHeight = 13.50;  
                    CivilWorksheet.Range["A20:G20"].RowHeight = 13.50;  
                    CivilWorksheet.Range["A22:G22"].RowHeight = 13.50;  
                    CivilWorksheet.Range["A29:G29"].RowHeight = 13.50; 

                    // Rows 2 and 14 frame the detail block of rows 3 to 13.
                    CivilWorksheet.Range["A2:G2"].RowHeight = 14.25;  
                    CivilWorksheet.Range["A14:G14"].RowHeight = 14.25; 

                    // Row 31 is a tall blank area, merged further down into two blocks, that sits
                    // above the signature lines on row 32.
                    CivilWorksheet.Range["A31:G31"].RowHeight = 57;    

                    //Formatting Font Properties
                    CivilWorksheet.Range["A1:G38"].CellStyle.Font.FontName = "Century Gothic";    
                    // Bold runs down whole columns: the labels in A:B, the detail values in D and
                    // the amounts in G. E32:E37 is added for the approver block.
                    CivilWorksheet.Range["A1:B38"].CellStyle.Font.Bold = true;   
                    CivilWorksheet.Range["D1:D38"].CellStyle.Font.Bold = true;    
                    CivilWorksheet.Range["G1:G38"].CellStyle.Font.Bold = true;     
                    CivilWorksheet.Range["E32:E37"].CellStyle.Font.Bold = true;      

                    // Three size bands: the detail block at 11, the activity and total rows at 14,
                    // and the signature area at 10.
                    CivilWorksheet.Range["A1:G14"].CellStyle.Font.Size = 11; 
                    CivilWorksheet.Range["A15:G30"].CellStyle.Font.Size = 14;  
                    CivilWorksheet.Range["A31:G38"].CellStyle.Font.Size = 10;
                    
                    // White text on the three rows that have the darker or coloured fills.
                    CivilWorksheet.Range["A15:G15"].CellStyle.Font.RGBColor = Color.White;    
                    CivilWorksheet.Range["A26:G26"].CellStyle.Font.RGBColor = Color.White;    
                    CivilWorksheet.Range["A30:G30"].CellStyle.Font.RGBColor = Color.White;               

                    //Column Width
                    CivilWorksheet.Range["A1:A38"].ColumnWidth = 2;  
                    // Column A is a narrow gutter. The detail labels start in B and the amounts
                    // sit in the widest column, G.
                    CivilWorksheet.Range["B1:B38"].ColumnWidth = 24;  
                    CivilWorksheet.Range["C1:C38"].ColumnWidth = 17;   
                    CivilWorksheet.Range["D1:D38"].ColumnWidth = 14.86; 
                    CivilWorksheet.Range["E1:E38"].ColumnWidth = 13.71; 
                    CivilWorksheet.Range["F1:F38"].ColumnWidth = 14.43; 
                    CivilWorksheet.Range["G1:G38"].ColumnWidth = 21.71; 
                    
                    // The section rows are merged across A:F so each label spans the activity area
                    // and column G holds the amount.
                    CivilWorksheet.Range["A15:F15"].Merge();
                    CivilWorksheet.Range["A17:F17"].Merge();
                    CivilWorksheet.Range["A19:F19"].Merge();
                    CivilWorksheet.Range["A21:F21"].Merge();
                    CivilWorksheet.Range["A23:F23"].Merge();
                    CivilWorksheet.Range["A26:F26"].Merge();
                    CivilWorksheet.Range["A28:F28"].Merge();
                    CivilWorksheet.Range["B31:D31"].Merge();
                    CivilWorksheet.Range["E31:G31"].Merge();
            
                    // The signature and date areas are merged into contractor blocks in B:C and
                    // approver blocks in E:G, for rows 32 and 34 to 37.
                    CivilWorksheet.Range["B36:C37"].Merge();
                    CivilWorksheet.Range["E36:G37"].Merge();
                    CivilWorksheet.Range["B32:C32"].Merge();
                    CivilWorksheet.Range["E32:G32"].Merge();
                    ////////////
                    CivilWorksheet.Range["B34:C35"].Merge();
                    CivilWorksheet.Range["E34:G35"].Merge();
                    ////////////Cells Alignment
                    CivilWorksheet.Range["D3:D13"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignLeft;  
                    CivilWorksheet.Range["D3:D13"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignBottom; 

                    //Align Cells in section H
                    CivilWorksheet.Range["A17:F23"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignLeft;  
                    CivilWorksheet.Range["A17:F23"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter; 
                    CivilWorksheet.Range["A17:F23"].CellStyle.WrapText = true;  

                    //Align Headings
                    CivilWorksheet.Range["A15:F15"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;  
                    CivilWorksheet.Range["A15:F15"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;   
                    CivilWorksheet.Range["G15"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;  
                    CivilWorksheet.Range["G15"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;  

                    //Align Signatures and Dates
                    CivilWorksheet.Range["B31:G37"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;  
                    CivilWorksheet.Range["B31:G37"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter; 
                    
                    //Titles and Text
                    CivilWorksheet.Range["A15:F15"].Text = "ACTIVITY";
                    // Written to G15, outside the merged A15:F15 header.
                    CivilWorksheet.Range["G15"].Text = "TOTAL";

                    // Each label sits on the same row as the amount formula in column G further
                    // down: 17, 19, 21 and 23, then 26, 28 and 30.
                    CivilWorksheet.Range["A17"].Text = "PROGRAM MANAGEMENT";
                    CivilWorksheet.Range["A19"].Text = "DESIGN PACKAGES";
                    CivilWorksheet.Range["A21"].Text = "BUILD PACKAGES";
                    CivilWorksheet.Range["A23"].Text = "NON STANDARD BILL ITEMS";
                    CivilWorksheet.Range["A26"].Text = "SUB TOTAL";
                    CivilWorksheet.Range["A28"].Text = "ADD : VALUE ADDED TAX";
                    CivilWorksheet.Range["B30"].Text = "TOTAL";
                    CivilWorksheet.Range["B32"].Text = "CONTRACTOR";
                    CivilWorksheet.Range["E32"].Text = "APROVED BY MIRIREX";
                    CivilWorksheet.Range["B36"].Text = "DATE";
                    CivilWorksheet.Range["E36"].Text = "DATE";
                    
                    //Formulaes
                    CivilWorksheet.Range["B3"].Formula = "=Cover!A24";        
                    // The colon cells in column C separate the labels in column B from the values
                    // in column D on each detail row.
                    CivilWorksheet.Range["C3"].Text = ":";
                    // The odd rows 3 to 13 repeat cover details by reference: the label from cover
                    // column A goes in B, a colon goes in C, and the value from cover column D
                    // goes in D. Edits to the cover therefore flow through here. Row 3 shows the
                    // contractor name, row 5 the BS number, row 7 the site name, row 9 the region
                    // and row 11 the quotation number.
                    CivilWorksheet.Range["D3"].Formula = "=Cover!D24";     

                    CivilWorksheet.Range["B5"].Formula = "=Cover!A6";        
                    CivilWorksheet.Range["C5"].Text = ":";
                    CivilWorksheet.Range["D5"].Formula = "=Cover!D6";     

                    CivilWorksheet.Range["B7"].Formula = "=Cover!A8";        
                    CivilWorksheet.Range["C7"].Text = ":";
                    CivilWorksheet.Range["D7"].Formula = "=Cover!D8";     

                    CivilWorksheet.Range["B9"].Formula = "=Cover!A4";        
                    CivilWorksheet.Range["C9"].Text = ":";
                    CivilWorksheet.Range["D9"].Formula = "=Cover!D4";     

                    CivilWorksheet.Range["B11"].Formula = "=Cover!A26";        
                    CivilWorksheet.Range["C11"].Text = ":";
                    CivilWorksheet.Range["D11"].Formula = "=Cover!D26";     

                    CivilWorksheet.Range["B13"].Formula = "=Cover!A28";        
                    CivilWorksheet.Range["C13"].Text = ":";
                    // The date row takes its label from Cover!A28 but writes the timestamp
                    // directly instead of referencing Cover!D28. Both hold the same localDate
                    // value.
                    CivilWorksheet.Range["D13"].DateTime = localDate;     
                    
                    // Pulls the program management subtotal. The leading plus does not change the
                    // value. The sheet name must match the name given at creation, or the
                    // reference breaks.
                    CivilWorksheet.Range["G17"].Formula = "=+PackagePricing!G5";   
                    CivilWorksheet.Range["G17"].CellStyle.WrapText = true; 
                    
                    // Pulls the design subtotal from G13 on the pricing sheet.
                    CivilWorksheet.Range["G19"].Formula = "=+PackagePricing!G13";   
                    CivilWorksheet.Range["G19"].CellStyle.WrapText = true; 
                    
                    // Pulls the build subtotal, whose SUM range grows with the number of build
                    // items.
                    CivilWorksheet.Range["G21"].Formula = "=+PackagePricing!G16";   
                    CivilWorksheet.Range["G21"].CellStyle.WrapText = true; 

                    // Non-standard bill items have no source in the request and are fixed at 0, so
                    // they add nothing to the subtotal.
                    CivilWorksheet.Range["G23"].Number = 0; 
                    CivilWorksheet.Range["G23"].CellStyle.WrapText = true; 

                    // The subtotal adds the four section amounts.
                    CivilWorksheet.Range["G26"].Formula = "=G17+G19+G21+G23";   
                    CivilWorksheet.Range["G26"].CellStyle.WrapText = true; 

                    // VAT is 15 percent of the subtotal: a subtotal of 10000 gives 1500 here.
                    CivilWorksheet.Range["G28"].Formula = "=G26*0.15";   
                    CivilWorksheet.Range["G28"].CellStyle.WrapText = true; 

                    // The total is subtotal plus VAT, 11500 in the example above.
                    CivilWorksheet.Range["G30"].Formula = "=+G26+G28";   
                    CivilWorksheet.Range["G30"].CellStyle.WrapText = true; 

                    // This date sits in the merged contractor block B34:C35, above the DATE line
                    // on row 36.
                    CivilWorksheet.Range["B34"].DateTime = localDate;

                    // Not disposed here. FileStreamResult disposes the stream after writing it to
                    // the response.
                    MemoryStream stream = new MemoryStream();

                    //Save the workbook to stream
                    workbook.SaveAs(stream);
                    // Rewinding is needed because SaveAs leaves the position at the end of the
                    // written data. Without it the response body would be empty.
                    stream.Position = 0;
                    //Return excel file
                    FileStreamResult fileStreamResult = new FileStreamResult(stream, "application/excel");
                    // Joins the project id, NameForFiles() and quoteCounter with underscores. For
                    // project 42 with two earlier quotes, the name ends in _2, and .xlsx is added
                    // on the next line.
                    string FileName = ProjectDetails.ProjectId +"_"+ProjectDetails.NameForFiles()+"_"+quoteCounter;
                    fileStreamResult.FileDownloadName = FileName + ".xlsx";

                    // store to Resources/Quotes Folder
                    string folderName = Path.Combine("Resources", "Quotes");
                    // GetCurrentDirectory makes the path absolute under the process working
                    // directory. The Quotes folder is not created here, so it must already exist
                    // for the file write below.
                    string pathToSave = Path.Combine(Directory.GetCurrentDirectory(),folderName);

                    //Save quote record to DB
                    ClientQuoteViewModel cModel = new ClientQuoteViewModel();
                    cModel.ProjectId = ProjectDetails.ProjectId;
                    // The stored quote number is the count of earlier quotes, not the request's
                    // ClientQuoteNumber shown on the cover.
                    cModel.ClientQuoteNumber = quoteCounter;
                    cModel.ClientQuoteDate = localDate;
                    cModel.QuoteAccepted = false;
                    // Stores the full absolute path of the saved file, not just its name.
                    cModel.ClientQuote1 = Path.Combine(pathToSave, fileStreamResult.FileDownloadName);

                    // Stays 0 unless the quote record saves successfully. The line items below use
                    // this value as their quote id.
                    int QuoteID = 0;
                    var clientQuote = _mapper.Map<ClientQuote>(cModel);

                    // The quote record is added before any line item, so its generated id can be
                    // read back for them.
                    _repository.Add(clientQuote);
                    // The file is written only when SaveChangesAsync reports success. The
                    // generated ClientQuoteId is read back from the entity after that save.
                    if (await _repository.SaveChangesAsync())
                    {
                        QuoteID = clientQuote.ClientQuoteId;
                        //Save File to File location
                        string fileName = cModel.ClientQuote1;
                        // fileName is already an absolute path. Path.Combine returns its second
                        // argument unchanged when that argument is rooted, so fullPath equals
                        // cModel.ClientQuote1.
                        string fullPath = Path.Combine(pathToSave, fileName);

                        // FileMode.Create replaces any existing file with the same path.
                        using (var Fstream = new FileStream(fullPath, FileMode.Create))
                        {
                            // The workbook is saved a second time, to disk. The download stream
                            // was already filled above.
                            workbook.SaveAs(Fstream);
                        }     
                    }
                    /////////////////////////////////////////////////
                    ///SAVE LINE ITEMS FOR THE QUOTE
                    ////////////////////////////////////////////////
                    PackagePricingSheet.Range["G5"].Formula = "SUM(G6:G12)";
                    //Program Management Sum
                    foreach (var programManagement in model.ProgramManagent)
                    {
                        // Each item is saved with its own SaveChangesAsync call, so items are
                        // committed one at a time. A failure returns 400 with the exception
                        // message, while the quote record, the file on disk and any earlier items
                        // stay stored.
                        try
                        {
                            //Save Line item record to DB
                            ClientQuoteLineItemViewModel cQuoteLineItem = new ClientQuoteLineItemViewModel();
                            // Links the line item to the quote saved above through QuoteID.
                            cQuoteLineItem.ClientQuoteId = QuoteID;
                            cQuoteLineItem.LineItemId = programManagement.LineItemId;
                            // Only the line item id and quantity are stored. Price, name and unit
                            // live on the sheet and are not copied into this record.
                            cQuoteLineItem.LineItemQuantity = programManagement.quantity;
                            var nQuoteLineItem = _mapper.Map<ClientQuoteLineItem>(cQuoteLineItem);
                            _repository.Add(nQuoteLineItem);
                            await _repository.SaveChangesAsync();
                        }
                        catch (System.Exception e)
                        {
                            // Returning here skips the remaining lists, so the sections after a
                            // failing item get no records.
                            return this.BadRequest($"{e.Message}");
                        }
                    }
                    
                    //Design Packages sum
                    foreach(var DesignPackage in model.DesignPackages)
                    {
                        // Same per-item save as for program management, for the design packages.
                        try
                        {
                            //Save Line item record to DB
                            ClientQuoteLineItemViewModel cQuoteLineItem = new ClientQuoteLineItemViewModel();
                            cQuoteLineItem.ClientQuoteId = QuoteID;
                            cQuoteLineItem.LineItemId = DesignPackage.LineItemId;
                            cQuoteLineItem.LineItemQuantity = DesignPackage.quantity;
                            var nQuoteLineItem = _mapper.Map<ClientQuoteLineItem>(cQuoteLineItem);
                            _repository.Add(nQuoteLineItem);
                            await _repository.SaveChangesAsync();
                        }
                        catch (System.Exception e)
                        {
                            // The message of the failing save is returned as the 400 body.
                            return this.BadRequest($"{e.Message}");
                        }
                    } 

                    //Mast type store before the line items loaded lineitems 
                    foreach(var packageTypeLineItem in model.packageTypeLineItems)
                    {  
                        // The package-type items are stored as ordinary quote line items, in the
                        // same order they were written to the sheet.
                        try
                        {
                            //Save Line item record to DB
                            ClientQuoteLineItemViewModel cQuoteLineItem = new ClientQuoteLineItemViewModel();
                            cQuoteLineItem.ClientQuoteId = QuoteID;
                            cQuoteLineItem.LineItemId = packageTypeLineItem.LineItemId;
                            cQuoteLineItem.LineItemQuantity = packageTypeLineItem.quantity;
                            var nQuoteLineItem = _mapper.Map<ClientQuoteLineItem>(cQuoteLineItem);
                            _repository.Add(nQuoteLineItem);
                            await _repository.SaveChangesAsync();
                        }
                        catch (System.Exception e)
                        {
                            // The stored build section stops at the failing item, as in the
                            // sections above.
                            return this.BadRequest($"{e.Message}");
                        }
                    }
                    //load the lineitems 
                    foreach(var BuildPackages in model.BuildPackages)
                    {  
                         // The build packages are saved last, after the package-type items.
                         try
                        {
                            //Save Line item record to DB
                            ClientQuoteLineItemViewModel cQuoteLineItem = new ClientQuoteLineItemViewModel();
                            cQuoteLineItem.ClientQuoteId = QuoteID;
                            cQuoteLineItem.LineItemId = BuildPackages.LineItemId;
                            cQuoteLineItem.LineItemQuantity = BuildPackages.quantity;
                            var nQuoteLineItem = _mapper.Map<ClientQuoteLineItem>(cQuoteLineItem);
                            _repository.Add(nQuoteLineItem);
                            await _repository.SaveChangesAsync();
                        }
                        catch (System.Exception e)
                        {
                            // A failure in the last list still leaves every earlier record in
                            // place.
                            return this.BadRequest($"{e.Message}");
                        }
                    }   
                // Returned only after every line item has been stored. The client receives the
                // workbook from the memory stream under the download name set above.
                return fileStreamResult;
                }
            }
            catch (Exception)
            {
                // The outer handler drops the exception detail and returns a bare 500, unlike the
                // 400 responses from the per-item handlers.
                return this.StatusCode(500);
            }            
        }
    }
}
