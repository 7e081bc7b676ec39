/*
 * Serves acceptance documents over a web API. Two GET actions read records through the repository
 * and map them with AutoMapper, and a plain POST stores a mapped record. CreateDoc builds a
 * formatted Excel workbook from posted project and snag data, filling the sheet from project
 * details it looks up for each acceptance entry. It saves the workbook to a memory stream for the
 * response, then stores an acceptance record whose file path IsInsideFolder checks before the same
 * workbook is written to disk. Snags are saved after that record so they can carry its generated
 * id.
 */
using AutoMapper;
using WelteLin.Models;
using WelteLin.ViewModels;
using WelteLin.ViewModels.Create_Documents;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Syncfusion.XlsIO;
using Syncfusion.Drawing;
using Color = Syncfusion.Drawing.Color;

namespace WelteLin.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AcceptanceDocumentController : ControllerBase
    {
        private IHostingEnvironment hostEnvironment;
        private readonly IRepository _repository;
        private readonly IMapper _mapper;

        public AcceptanceDocumentController(IRepository repository, IMapper mapper,IHostingEnvironment environment )
        {
            _repository = repository;
            _mapper = mapper;
            this.hostEnvironment = environment;
        }

        [HttpGet]
        public async Task<ActionResult<AcceptanceDocumentViewModel[]>> Get()
        {
            // Any failure in the query or the mapping becomes a 500 with a fixed message, so
            // exception details are not sent to the client.
            try
            {
                var results = await _repository.GetAllAcceptanceDocumentsAsync();

                return _mapper.Map<AcceptanceDocumentViewModel[]>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");
            }
        }
        [HttpGet("{AcceptanceDocID}")]
        public async Task<ActionResult<AcceptanceDocumentViewModel>> Get(int AcceptanceDocID)
        {
            try
            {

                var results = await _repository.GetAcceptanceDocumentInfoAsync(AcceptanceDocID);
                // The mapped view model is returned directly as the action's value and serialized
                // with a 200 status.
                return _mapper.Map<AcceptanceDocumentViewModel>(results);
            }
            catch (Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure");

            }
        }
        [HttpPost]
        public async Task<ActionResult<string>> Post(CreateAcceptanceDocumentViewModel model)
        {
            try
            {

                // The view model is mapped to a new entity and staged; nothing is written until
                // SaveChangesAsync runs.
                var AcceptanceDocument = _mapper.Map<AcceptanceDocument>(model);

                _repository.Add(AcceptanceDocument);




                // A save that reports false falls through to the 400 at the end, while an
                // exception returns 500 with the exception message appended.
                if (await _repository.SaveChangesAsync())

                {

                    return "Success";
                }

            }

            catch (Exception e)

            {
                return StatusCode(StatusCodes.Status500InternalServerError, "Database Failure " + e.Message);
            }



            return BadRequest();
        }
        /// <summary>
        /// Served at api/AcceptanceDocument/CreateAcceptancDocument with no request size limit. It
        /// builds the workbook, persists the record and snags, and returns the file. Any exception,
        /// such as a failed project lookup or a missing image file, becomes a 400 carrying the
        /// exception message.
        /// </summary>
        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("CreateAcceptancDocument")]
        public async Task<ActionResult<string>> CreateDoc(CreatePhysicalAcceptanceDocument model)
        {
            try
            {
                // The engine is disposed at the end of this block, after the workbook has been
                // written to both the memory stream and the disk file.
                using (ExcelEngine excelEngine = new ExcelEngine())
                {
                    IApplication application = excelEngine.Excel;

                    // Workbooks are saved in the Excel 2016 format, which matches the .xlsx name
                    // given to the download.
                    application.DefaultVersion = ExcelVersion.Excel2016;


                    //Create a workbook with a worksheet
                    IWorkbook workbook = application.Workbooks.Create(1);

                    //The first worksheet
                    IWorksheet worksheet = workbook.Worksheets[0];
                    // A second sheet is added beside the default empty one, so the saved workbook
                    // holds two sheets, and all content goes on this one.
                    IWorksheet AcceptanceDocumentSheet = workbook.Worksheets.Create("AcceptanceDocument");
                    #region "Acceptance Document"
                    using FileStream LogoIMG = new FileStream(".//Resources/MinedorConstructionLogo.png", FileMode.Open, FileAccess.Read);
                    // Image files are opened by paths relative to the process working directory;
                    // if a file is missing the open throws and the request returns 400. The using
                    // declarations keep both streams open until the end of the enclosing block.
                    IPictureShape lShape = AcceptanceDocumentSheet.Pictures.AddPicture(1, 1, LogoIMG);


                    // The logo is sized and moved to the top-left corner, over the tall title row
                    // set further down.
                    lShape.Height = 114;
                    lShape.Width = 202;

                    // Changing the Position
                    lShape.Top = 2;
                    lShape.Left = 2;




                    //Contractor Signature
                    using FileStream csSignature = new FileStream(".//Resources/ContractorSignature.png", FileMode.Open, FileAccess.Read);
                    // The signature picture is anchored at the first cell and then moved by its
                    // Top and Left offsets.
                    IPictureShape csShape = AcceptanceDocumentSheet.Pictures.AddPicture(1, 1, csSignature);


                    csShape.Height = 70;
                    csShape.Width = 140;

                    // Changing the Position
                    csShape.Top = 630;
                    csShape.Left = 30;
                    // The printed page covers A1:D37. Row 1 holds the title, row 2 a blue header
                    // band and rows 3-14 the site details. Row 15 is the snag header, rows 16-24
                    // the snag rows and rows 25-31 the notes. Rows 33-35 hold signatory text and
                    // rows 36-37 a blue footer band.
                    AcceptanceDocumentSheet.PageSetup.PrintArea = "A1:D37";
                    // The same blue is used for filled bands and for label text, so changing it
                    // means editing each of these calls.
                    AcceptanceDocumentSheet.Range["A2"].CellStyle.Color = Color.FromArgb(0, 112, 192);
                    AcceptanceDocumentSheet.Range["C2:D2"].CellStyle.Color = Color.FromArgb(0, 112, 192);
                    AcceptanceDocumentSheet.Range["A15:D15"].CellStyle.Color = Color.FromArgb(0, 112, 192);
                    AcceptanceDocumentSheet.Range["A36:D37"].CellStyle.Color = Color.FromArgb(0, 112, 192);


                    // Bold Century Gothic covers every cell in the print area, and the title row
                    // then gets a larger size.
                    AcceptanceDocumentSheet.Range["A1:D37"].CellStyle.Font.FontName = "Century Gothic";
                    AcceptanceDocumentSheet.Range["A1:D37"].CellStyle.Font.Bold = true;
                    AcceptanceDocumentSheet.Range["C1:D1"].CellStyle.Font.Size = 16;
                    AcceptanceDocumentSheet.Range["A2:D37"].CellStyle.Font.Size = 11;

                    AcceptanceDocumentSheet.Range["C1:D1"].CellStyle.Font.RGBColor = Color.FromArgb(0, 112, 192);

                    // White text goes on rows 2 and 15, which carry the blue fill.
                    AcceptanceDocumentSheet.Range["A2:D2"].CellStyle.Font.RGBColor = Color.White;
                    AcceptanceDocumentSheet.Range["C3:C14"].CellStyle.Font.RGBColor = Color.FromArgb(0, 112, 192);
                    AcceptanceDocumentSheet.Range["A15:D15"].CellStyle.Font.RGBColor = Color.White;
                    AcceptanceDocumentSheet.Range["C33:D35"].CellStyle.Font.RGBColor = Color.FromArgb(0, 112, 192);



                    // The merges define the layout: the title spans C1:D1, the project name fills
                    // A3:A14, each snag description spans columns B and C, and the notes take
                    // A25:D31.
                    AcceptanceDocumentSheet.Range["C1:D1"].Merge();
                    AcceptanceDocumentSheet.Range["C2:D2"].Merge();
                    AcceptanceDocumentSheet.Range["A3:A14"].Merge();

                    AcceptanceDocumentSheet.Range["A25:D31"].Merge();

                    AcceptanceDocumentSheet.Range["B15:C15"].Merge();
                    AcceptanceDocumentSheet.Range["B16:C16"].Merge();
                    AcceptanceDocumentSheet.Range["B17:C17"].Merge();
                    AcceptanceDocumentSheet.Range["B18:C18"].Merge();
                    AcceptanceDocumentSheet.Range["B19:C19"].Merge();
                    AcceptanceDocumentSheet.Range["B20:C20"].Merge();
                    AcceptanceDocumentSheet.Range["B21:C21"].Merge();
                    AcceptanceDocumentSheet.Range["B22:C22"].Merge();
                    AcceptanceDocumentSheet.Range["B23:C23"].Merge();
                    AcceptanceDocumentSheet.Range["B24:C24"].Merge();

                    AcceptanceDocumentSheet.Range["A25:D31"].Merge();

                    AcceptanceDocumentSheet.Range["C33:D33"].Merge();
                    AcceptanceDocumentSheet.Range["C34:D34"].Merge();
                    AcceptanceDocumentSheet.Range["C35:D35"].Merge();


                    // Rows 16 to 24 are taller to fit the snag lines; these are exactly the nine
                    // rows the snag loop can fill.
                    AcceptanceDocumentSheet.Range["A1:D1"].RowHeight = 88.5;
                    AcceptanceDocumentSheet.Range["A2:D15"].RowHeight = 15;
                    AcceptanceDocumentSheet.Range["A16:D24"].RowHeight = 23.25;
                    AcceptanceDocumentSheet.Range["A25:D37"].RowHeight = 15;

                    AcceptanceDocumentSheet.Range["A1:A37"].ColumnWidth = 27.43;
                    // Column B is narrow because it only forms the left part of the merged B:C
                    // description cells.
                    AcceptanceDocumentSheet.Range["B1:B37"].ColumnWidth = 4.14;
                    AcceptanceDocumentSheet.Range["C1:C37"].ColumnWidth = 29.43;
                    AcceptanceDocumentSheet.Range["D1:D37"].ColumnWidth = 24.43;


                    //Border Styling
                    AcceptanceDocumentSheet.Range["A15:D31"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].Color = ExcelKnownColors.Black;
                    // Thin black top, bottom, left and right edges are set across A15:D31, which
                    // covers the snag table and the notes area.
                    AcceptanceDocumentSheet.Range["A15:D31"].CellStyle.Borders[ExcelBordersIndex.EdgeTop].LineStyle = ExcelLineStyle.Thin;
                    AcceptanceDocumentSheet.Range["A15:D31"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].Color = ExcelKnownColors.Black;
                    AcceptanceDocumentSheet.Range["A15:D31"].CellStyle.Borders[ExcelBordersIndex.EdgeBottom].LineStyle = ExcelLineStyle.Thin;
                    AcceptanceDocumentSheet.Range["A15:D31"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].Color = ExcelKnownColors.Black;
                    AcceptanceDocumentSheet.Range["A15:D31"].CellStyle.Borders[ExcelBordersIndex.EdgeLeft].LineStyle = ExcelLineStyle.Thin;
                    AcceptanceDocumentSheet.Range["A15:D31"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].Color = ExcelKnownColors.Black;
                    AcceptanceDocumentSheet.Range["A15:D31"].CellStyle.Borders[ExcelBordersIndex.EdgeRight].LineStyle = ExcelLineStyle.Thin;




                    //Text 
                    AcceptanceDocumentSheet.Range["C1:D1"].Text = "Acceptance Document";
                    AcceptanceDocumentSheet.Range["C2:D2"].Text = "Site Details";



                    //Project Details

                    foreach (var projectDets in model.AcceptanceInfo)
                    {

                        // Every acceptance entry triggers a project lookup and writes into the
                        // same fixed cells, so with several entries the last one's details and
                        // notes remain. A null project or SiteType throws here and ends the
                        // request with 400.
                        Project ProjectDetails = await _repository.GetProjectDetailsAsync(projectDets.projectId);

                        AcceptanceDocumentSheet.Range["A2"].Text = "Site Name";
                        AcceptanceDocumentSheet.Range["A3"].Text = ProjectDetails.ProjectName;
                        AcceptanceDocumentSheet.Range["C3"].Text = "Acceptance Date";
                        // The accepted date is written as a DateTime value rather than text, so
                        // the cell holds a date.
                        AcceptanceDocumentSheet.Range["D3"].DateTime = projectDets.acceptedDate;
                        AcceptanceDocumentSheet.Range["C4"].Text = "Site Type";
                        AcceptanceDocumentSheet.Range["D4"].Text = ProjectDetails.SiteType.SiteTypeName;
                        AcceptanceDocumentSheet.Range["C5"].Text = "BS No.";
                        // Numbers and booleans are written as typed cell values, not as text.
                        AcceptanceDocumentSheet.Range["D5"].Number = (double)ProjectDetails.BsNumber;
                        AcceptanceDocumentSheet.Range["C6"].Text = "Breaker Size";
                        AcceptanceDocumentSheet.Range["D6"].Text = ProjectDetails.BreakerSize;
                        AcceptanceDocumentSheet.Range["C7"].Text = "Cable Length";
                        AcceptanceDocumentSheet.Range["D7"].Number = (double)ProjectDetails.CableLength;
                        AcceptanceDocumentSheet.Range["C8"].Text = "Container Type";
                        AcceptanceDocumentSheet.Range["D8"].Text = ProjectDetails.ContainerType;
                        AcceptanceDocumentSheet.Range["C9"].Text = "Nav Light";
                        AcceptanceDocumentSheet.Range["D9"].Text = ProjectDetails.NavigationLight;
                        AcceptanceDocumentSheet.Range["C10"].Text = "Signs Installed";
                        AcceptanceDocumentSheet.Range["D10"].Boolean = (bool)ProjectDetails.SignsInstalled;
                        AcceptanceDocumentSheet.Range["C11"].Text = "Container Size";
                        AcceptanceDocumentSheet.Range["D11"].Text = ProjectDetails.ContainerSize;
                        AcceptanceDocumentSheet.Range["C12"].Text = "Mast Type";
                        AcceptanceDocumentSheet.Range["D12"].Text = ProjectDetails.MastType;
                        AcceptanceDocumentSheet.Range["C13"].Text = "Aircon Size";
                        AcceptanceDocumentSheet.Range["D13"].Text = ProjectDetails.AirConditionerSize;
                        AcceptanceDocumentSheet.Range["C14"].Text = "Manhole Installed?";
                        AcceptanceDocumentSheet.Range["D14"].Boolean = (bool)ProjectDetails.ManholeInstalled;
                        //Notes
                        AcceptanceDocumentSheet.Range["A25"].Text = "Notes: " + projectDets.notes;
                    }
                    //snag info
                    int count = 16;
                    // count tracks the sheet row. Snags start at row 16, and the loop breaks once
                    // count reaches 25, so at most nine snags appear. For example, with 12 snags,
                    // items 1-9 fill rows 16-24 and items 10-12 are left off the sheet, though all
                    // 12 are still saved further down.
                    foreach (var snaginfo in model.snagInfo)
                    {

                        AcceptanceDocumentSheet.Range["A15"].Text = "Snag Item";
                        AcceptanceDocumentSheet.Range["A" + count].Text = snaginfo.SnagItem;
                        
                        AcceptanceDocumentSheet.Range["B15:C15"].Text = "Description";
                        // This builds a range such as "B16:C16" for the merged description cell of
                        // the current row.
                        AcceptanceDocumentSheet.Range["B" + count + ":C" + count].Text = snaginfo.SnagDescription;
                       

                        AcceptanceDocumentSheet.Range["D15"].Text = "Note";
                        AcceptanceDocumentSheet.Range["D" + count].Text = snaginfo.Note;
                        if (++count == 25) break;
                    }
                    // The headers are written again after the loop so the table header appears
                    // even when there are no snags.
                    AcceptanceDocumentSheet.Range["A15"].Text = "Snag Item";
                    AcceptanceDocumentSheet.Range["B15:C15"].Text = "Description";
                    AcceptanceDocumentSheet.Range["D15"].Text = "Note";
                    // Fixed signatory lines go in C33:C35, each merged across to column D.
                    AcceptanceDocumentSheet.Range["C33"].Text = "Jordan Sample";
                    AcceptanceDocumentSheet.Range["C34"].Text = "Director - Sample Builders (PTY) LTD";
                    AcceptanceDocumentSheet.Range["C35"].Text = "director@contractor.example";

                    //Alignment of Cells
                    AcceptanceDocumentSheet.Range["A1:D2"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    AcceptanceDocumentSheet.Range["A1:D2"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;
                    AcceptanceDocumentSheet.Range["A3:A14"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    AcceptanceDocumentSheet.Range["A3:A14"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    AcceptanceDocumentSheet.Range["C3:C14"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignLeft;
                    AcceptanceDocumentSheet.Range["C3:C14"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;
                    AcceptanceDocumentSheet.Range["D3:D14"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignRight;
                    AcceptanceDocumentSheet.Range["D3:D14"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;
                    AcceptanceDocumentSheet.Range["A15:D15"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    AcceptanceDocumentSheet.Range["A15:D15"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;
                    // Notes are aligned top-left so the text starts at the top of the merged
                    // A25:D31 block.
                    AcceptanceDocumentSheet.Range["A25:D31"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignLeft;
                    AcceptanceDocumentSheet.Range["A25:D31"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignTop;
                    AcceptanceDocumentSheet.Range["C33:D35"].CellStyle.HorizontalAlignment = ExcelHAlign.HAlignCenter;
                    AcceptanceDocumentSheet.Range["C33:D35"].CellStyle.VerticalAlignment = ExcelVAlign.VAlignCenter;

                    #endregion



                    //Save the workbook in stream. 
                    MemoryStream stream = new MemoryStream();
                    // The workbook is serialized into memory for the response. Setting Position
                    // back to 0 makes the FileStreamResult read from the start rather than from
                    // the end of the written data.
                    workbook.SaveAs(stream);
                    stream.Position = 0;


                    //Create a FileStreamResult and specify Excel format. 
                    FileStreamResult fileStreamResult = new FileStreamResult(stream, "application/excel");
                    // The download name comes from the last acceptance entry. For example, name
                    // "Handover" with project 7 gives "_Handover_7.xlsx"; with no entries,
                    // FileDownloadName stays unset.
                    foreach (var projectDets in model.AcceptanceInfo)
                    {
                        var FileName = "_" + projectDets.acceptanceDocumentName + "_" + projectDets.projectId;
                        fileStreamResult.FileDownloadName = FileName + ".xlsx";

                    }


                    // The target folder is Resources/AcceptanceDocuments under the current working
                    // directory.
                    string folderName = Path.Combine("Resources", "AcceptanceDocuments");
                    string pathToSave = Path.Combine(Directory.GetCurrentDirectory(), folderName);



                    // As on the sheet, the last acceptance entry wins. The stored path is the
                    // absolute save path plus the download name, and DateCreated takes the
                    // accepted date.
                    CreateAcceptanceDocumentViewModel cModel = new CreateAcceptanceDocumentViewModel();
                    foreach (var projectDets in model.AcceptanceInfo)
                    {
                        cModel.AcceptanceDocumentName = projectDets.acceptanceDocumentName;
                        cModel.DateCreated = projectDets.acceptedDate;
                        cModel.AcceptedDate = projectDets.acceptedDate;
                        cModel.Notes = projectDets.notes;
                        cModel.AcceptanceDocument1 = Path.Combine(pathToSave, fileStreamResult.FileDownloadName);
                        cModel.ProjectId = projectDets.projectId;
                    }
                    // This rejects a name that resolves outside the folder, for example one
                    // containing "..", before anything is saved.
                    if (!IsInsideFolder(cModel.AcceptanceDocument1, pathToSave))
                    {
                        return BadRequest("Invalid acceptance document name.");
                    }
                    // This stays 0 unless the record save below reports success, and the snags
                    // take this value as their document id.
                    var AcceptanceID = 0;

                    var AcceptanceDoc = _mapper.Map<AcceptanceDocument>(cModel);

                    _repository.Add(AcceptanceDoc);

                   

                    // The file is written only after the record has been saved, so a save that
                    // reports false leaves no file on disk.
                    if (await _repository.SaveChangesAsync())
                    {

                       // The generated id is read from the entity after the save.
                       AcceptanceID = AcceptanceDoc.AcceptanceDocumentId;
                        var fileName = AcceptanceDoc.AcceptanceDocument1;
                        // fileName already holds an absolute path, and Path.Combine returns an
                        // absolute second argument unchanged, so fullPath equals the stored path.
                        // The folder check is repeated on it before writing.
                        var fullPath = Path.Combine(pathToSave, fileName);


                        if (!IsInsideFolder(fullPath, pathToSave))
                        {
                            throw new InvalidOperationException("Invalid acceptance document name.");
                        }
                       
                        // FileMode.Create overwrites any existing file of the same name, such as
                        // an earlier document with the same name and project id.
                        using (var Fstream = new FileStream(fullPath, FileMode.Create))
                        {
                            workbook.SaveAs(Fstream);

                        }
                    }
                    // Every posted snag, including any beyond the nine shown on the sheet, is
                    // mapped, linked to the new document id and saved with its own
                    // SaveChangesAsync call.
                    foreach (var snag in model.snagInfo)
                    {
                        SnagViewModel cSnag = new SnagViewModel();
                        cSnag.SnagItem = snag.SnagItem;
                        cSnag.SnagDescription = snag.SnagDescription;
                        cSnag.DateCreated = snag.DateCreated;
                        cSnag.Note = snag.Note;
                        cSnag.AcceptanceDocumentId = AcceptanceID;

                        var nSnag = _mapper.Map<Snag>(cSnag);

                        _repository.Add(nSnag);


                        await _repository.SaveChangesAsync();







                    }




                    //Set the Excel file content type for download.
                    return fileStreamResult;
                }
            }
            catch (Exception e)
            {
                // Errors in this action return 400 with the exception message, unlike the 500 used
                // by the other actions.
                return BadRequest(e.Message);

            }



        }

        /// <summary>
        /// Resolves path against folder and checks that the result stays beneath it. The root gets
        /// exactly one trailing separator so a sibling such as "AcceptanceDocumentsOld" cannot pass
        /// the prefix test. For example, with folder "/app/Resources/AcceptanceDocuments", "a.xlsx"
        /// resolves inside the folder and passes, while "../a.xlsx" resolves to
        /// "/app/Resources/a.xlsx" and fails. Path.Combine takes an absolute path as is, and the
        /// ordinal comparison makes case differences fail.
        /// </summary>
        private static bool IsInsideFolder(string path, string folder)
        {
            // A null path is rejected before it can reach Path.Combine.
            if (path == null) return false;
            var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(Path.Combine(folder, path)).StartsWith(root, StringComparison.Ordinal);
        }
    }
}
