/*
 * Tests the spreadsheet endpoints: quotes, client invoices and acceptance documents. Each test
 * opens the returned workbook with ClosedXML and asserts on specific cells and formulas. It then
 * checks the records the endpoint saved, reads the file back through its download route and
 * confirms the copy written under the source tree's Resources folder. All tests share one
 * ApiFactory fixture, which seeds projects, quotes and users and hands out clients. Invoice tests
 * depend on the order of calls: confirm the quote, then generate the initial invoice, then the
 * final one.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using ClosedXML.Excel;
using Microsoft.Extensions.DependencyInjection;
using WelteLin.Models;
using Xunit;

/// <summary>
/// Joining the "api" collection makes xUnit run these tests one at a time against the same
/// ApiFactory instance, so data created or changed by one test is visible to the next.
/// </summary>
[Collection("api")]
public class ExcelTests
{
    private readonly ApiFactory _api;
    public ExcelTests(ApiFactory api) => _api = api;

    /// <summary>
    /// Checks the response with ApiFactory.Ok, then buffers the whole body into a MemoryStream and
    /// opens it as a workbook; the caller owns the returned workbook and disposes it with using.
    /// </summary>
    private static async Task<XLWorkbook> Workbook(HttpResponseMessage response)
    {
        await ApiFactory.Ok(response);
        return new XLWorkbook(new MemoryStream(await response.Content.ReadAsByteArrayAsync()));
    }

    [Fact]
    public async Task CreateQuoteWorkbook()
    {
        // The helper returns the ids it created and the raw response of the quote creation call,
        // whose body is the generated workbook itself.
        var (projectId, quoteId, response) = await _api.CreateQuotedProjectAsync("Quote Ridge");
        using var workbook = await Workbook(response);
        Assert.Equal("Quote Ridge Site", workbook.Worksheet("Cover").Cell("D8").GetString());
        Assert.Equal(4711, workbook.Worksheet("Cover").Cell("D6").GetDouble());
        Assert.Equal(0, workbook.Worksheet("Cover").Cell("D30").GetDouble());
        var pricing = workbook.Worksheet("PackagePricing");
        Assert.Equal("Quote Ridge Mast", pricing.Cell("C6").GetString());
        Assert.Equal(3, pricing.Cell("F6").GetDouble());
        // G6 is expected to hold a live formula rather than a computed value, so the test compares
        // FormulaA1 instead of reading a number.
        Assert.Equal("F6*E6", pricing.Cell("G6").FormulaA1);
        Assert.Equal("Quote Ridge Fence", pricing.Cell("C14").GetString());

        // Beyond the sheet, the quote's two line items must also be stored, and the fence line
        // must keep its quantity of 2.
        var lines = await ApiFactory.Json(await _api.CreateClient().GetAsync("api/LineItemQuotes/" + quoteId));
        Assert.Equal(2, lines.GetArrayLength());
        Assert.Contains(lines.EnumerateArray(), l => l.GetProperty("lineItemName").GetString() == "Quote Ridge Fence" && l.GetProperty("lineItemQuantity").GetInt32() == 2);

        using var again = await Workbook(await _api.CreateClient().GetAsync("api/QuoteFileDownload/" + quoteId));
        Assert.Equal("Quote Ridge Mast", again.Worksheet("PackagePricing").Cell("C6").GetString());
        // The saved copy is named from the project id, the project name and a trailing _0.
        Assert.True(File.Exists(Path.Combine(ApiFactory.SrcDir, "Resources", "Quotes", projectId + "_Quote Ridge_0.xlsx")));
    }

    [Fact]
    public async Task CreateQuoteForUnknownProjectFails()
    {
        // Project 999999 is never created, so the endpoint fails with 500 rather than producing a
        // workbook.
        var response = await (await _api.AdminAsync()).PostAsJsonAsync("api/QuoteLineItem/CreateQuote", new
        {
            projectId = 999999, programManagent = new object[0], designPackages = new object[0], buildPackages = new object[0], packageTypeLineItems = new object[0]
        });
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
    }

    [Fact]
    public async Task CreateQuoteWithMoreDesignPackagesThanTheSheetHoldsIsRefused()
    {
        var projectId = await _api.CreateProjectAsync("Crowded Quote");
        var item = new { lineItemId = 1, lineItemName = "Design", price = 1.0, quantity = 1, sapMaterialId = "SAP", unitName = "each" };
        var response = await (await _api.AdminAsync()).PostAsJsonAsync("api/QuoteLineItem/CreateQuote", new
        {
            projectId, programManagent = new object[0], designPackages = new[] { item, item, item }, buildPackages = new object[0], packageTypeLineItems = new object[0]
        });
        // Three design packages are more than the template's rows hold, so the request gets 400,
        // and the empty quote list for the project shows nothing was saved before the refusal.
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Empty((await ApiFactory.Json(await _api.CreateClient().GetAsync("api/Quotes/" + projectId))).EnumerateArray());
    }

    [Fact]
    public async Task InvoicesForACompanyWithAShortName()
    {
        var admin = await _api.AdminAsync();
        await _api.EnsureInvoiceTypesAsync();
        var (projectId, quoteId, _) = await _api.CreateQuotedProjectAsync("Short Name");
        // Confirming the quote first is required; GenerateInitialThenFinalInvoice shows that an
        // unconfirmed quote gets 409.
        await admin.PutAsync("api/Quotes/ConfirmQuote/" + quoteId, null);
        using var scope = _api.Services.CreateScope();
        var company = scope.ServiceProvider.GetRequiredService<AppDBContext>().CompanyInformation.First();
        var name = company.CompanyName;
        // The company record is shared by every test in the collection, so the finally block
        // restores the original name even when an assertion fails.
        try
        {
            company.CompanyName = "Short Co";
            await scope.ServiceProvider.GetRequiredService<AppDBContext>().SaveChangesAsync();
            using var initial = await Workbook(await admin.PostAsJsonAsync("api/ClientInvoice/GenerateInitial", new { projectId, invoiceAmount = "30" }));
            Assert.Equal("Short Co", initial.Worksheet("Invoice").Cell("C12").GetString());
            using var final = await Workbook(await admin.PostAsJsonAsync("api/ClientInvoice/GenerateFinal", new { projectId }));
            Assert.Equal("Short Co", final.Worksheet("Invoice").Cell("C12").GetString());
        }
        finally
        {
            company.CompanyName = name;
            await scope.ServiceProvider.GetRequiredService<AppDBContext>().SaveChangesAsync();
        }
    }

    [Fact]
    public async Task GenerateInitialThenFinalInvoice()
    {
        var admin = await _api.AdminAsync();
        await _api.EnsureInvoiceTypesAsync();
        var (projectId, quoteId, _) = await _api.CreateQuotedProjectAsync("Invoice Hill");
        var invoice = new { projectId, invoiceAmount = "30" };
        // The invoice calls must come in a fixed order. Before confirmation, the initial invoice
        // gets 409. After confirmation but before any initial invoice, the final invoice gets 402.
        // A second initial or final invoice gets 423.
        Assert.Equal(409, (int)(await admin.PostAsJsonAsync("api/ClientInvoice/GenerateInitial", invoice)).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsync("api/Quotes/ConfirmQuote/" + quoteId, null)).StatusCode);
        Assert.Equal(402, (int)(await admin.PostAsJsonAsync("api/ClientInvoice/GenerateFinal", invoice)).StatusCode);

        using (var initial = await Workbook(await admin.PostAsJsonAsync("api/ClientInvoice/GenerateInitial", invoice)))
        {
            var sheet = initial.Worksheet("Invoice");
            // With invoiceAmount "30", the 3500 total in E24 splits into 3500 × 0.30 = 1050
            // claimed in E27 and 3500 − 1050 = 2450 left in E28.
            Assert.Equal(3500, sheet.Cell("E24").GetDouble());
            Assert.Equal(1050, sheet.Cell("E27").GetDouble());
            Assert.Equal(2450, sheet.Cell("E28").GetDouble());
            Assert.Equal("E27*0.15", sheet.Cell("F27").FormulaA1);
            Assert.Equal("Invoice Hill Client", sheet.Cell("C17").GetString());
            // C12 holds the company name as the sheet writes it; InvoicesForACompanyWithAShortName
            // checks that a shorter name appears unchanged.
            Assert.Equal("Example Constructio", sheet.Cell("C12").GetString());
        }
        // Asking for the same initial invoice again is rejected with 423 instead of creating a
        // second one.
        Assert.Equal(423, (int)(await admin.PostAsJsonAsync("api/ClientInvoice/GenerateInitial", invoice)).StatusCode);

        // The initial invoice's id is looked up by quote id, so the stored file can be fetched and
        // compared with what was returned.
        var invoiceId = (await ApiFactory.Json(await admin.GetAsync("api/Invoicing/GetInitialInvoice/" + quoteId))).GetProperty("invoiceId").GetInt32();
        using (var saved = await Workbook(await admin.GetAsync("api/QuoteFileDownload/GetInvoiceFile/" + invoiceId)))
        {
            Assert.Equal(1050, saved.Worksheet("Invoice").Cell("G27").GetDouble());
        }

        using (var final = await Workbook(await admin.PostAsJsonAsync("api/ClientInvoice/GenerateFinal", invoice)))
        {
            // The final invoice carries the remaining 2450 in G28, and its A27 label names the
            // earlier 30% claim.
            Assert.Equal(2450, final.Worksheet("Invoice").Cell("G28").GetDouble());
            Assert.Equal("E28*0.15", final.Worksheet("Invoice").Cell("F28").FormulaA1);
            Assert.Equal("30% Claim", final.Worksheet("Invoice").Cell("A27").GetString());
        }
        Assert.True(File.Exists(Path.Combine(ApiFactory.SrcDir, "Resources", "Invoices", "FinalInvoice", projectId + "_Invoice Hill_Final_1.xlsx")));
        Assert.Equal(423, (int)(await admin.PostAsJsonAsync("api/ClientInvoice/GenerateFinal", invoice)).StatusCode);
    }

    [Fact]
    public async Task CreateAcceptanceDocument()
    {
        var (projectId, _, _) = await _api.CreateQuotedProjectAsync("Accept Vale");
        var client = _api.CreateClient();
        var body = new
        {
            acceptanceInfo = new[] { new { projectId, acceptanceDocumentName = "Accept Vale AD", acceptedDate = new DateTime(2026, 11, 2), notes = "ok" } },
            snagInfo = new[] { new { snagItem = "Gate", snagDescription = "Hinge loose", note = "fix" }, new { snagItem = "Paint", snagDescription = "Scratch", note = "touch up" } }
        };
        // The body pairs one acceptance record with two snag rows; the returned sheet combines
        // these with details taken from the project created above.
        using (var workbook = await Workbook(await client.PostAsJsonAsync("api/AcceptanceDocument/CreateAcceptancDocument", body)))
        {
            var sheet = workbook.Worksheet("AcceptanceDocument");
            Assert.Equal("Accept Vale", sheet.Cell("A3").GetString());
            Assert.Equal("Accept Vale Type", sheet.Cell("D4").GetString());
            Assert.Equal(35, sheet.Cell("D7").GetDouble());
            Assert.True(sheet.Cell("D10").GetBoolean());
            // The snags are written in request order: Gate's description lands in B16 and the
            // second snag, Paint, in A17.
            Assert.Equal("Paint", sheet.Cell("A17").GetString());
        }

        var documents = await ApiFactory.Json(await client.GetAsync("api/AcceptanceDocument"));
        var id = documents.EnumerateArray().Single(d => d.GetProperty("acceptanceDocumentName").GetString() == "Accept Vale AD").GetProperty("acceptanceDocumentId").GetInt32();
        var snags = await ApiFactory.Json(await client.GetAsync("api/Snag/" + id));
        // Ordering before comparing makes the check independent of the order in which the API
        // returns snags.
        Assert.Equal(new[] { "Gate", "Paint" }, snags.EnumerateArray().Select(s => s.GetProperty("snagItem").GetString()).OrderBy(s => s));
        using var saved = await Workbook(await client.GetAsync("api/FileDownload/" + id));
        Assert.Equal("Hinge loose", saved.Worksheet("AcceptanceDocument").Cell("B16").GetString());
    }

    [Fact]
    public async Task AcceptanceDocumentNameOutsideItsFolderIsRefused()
    {
        // A site type and both installation flags are supplied so that only the document name can
        // cause the refusal.
        var projectId = await _api.CreateProjectAsync("Accept Escape", null, null, await _api.CreateSiteTypeAsync("Escape Type"), p => { p.SignsInstalled = true; p.ManholeInstalled = true; });
        var response = await _api.CreateClient().PostAsJsonAsync("api/AcceptanceDocument/CreateAcceptancDocument", new
        {
            acceptanceInfo = new[] { new { projectId, acceptanceDocumentName = "/../../../escape", acceptedDate = DateTime.Today, notes = "" } },
            snagInfo = new object[0]
        });
        // A name containing ../ would point outside the documents folder, so it must get 400 with
        // this message.
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Contains("Invalid acceptance document name.", await response.Content.ReadAsStringAsync());
    }
}
