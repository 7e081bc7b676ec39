/*
 * Integration tests for the client-facing workflow: line items to quote from, reading and
 * confirming quotes, purchase order uploads, invoice payments, dashboard counts, the mail endpoint
 * and the sample forecast route. Like the staff tests, the class receives an ApiFactory and
 * creates its own projects, site types and users through it. Some calls use a client with no token
 * from CreateClient, while others use AdminAsync or a token for a particular role. Dashboard
 * checks compare counts taken before and after adding projects, so records left by other tests do
 * not change the expected differences.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

[Collection("api")]
public class QuoteTests
{
    private readonly ApiFactory _api;
    public QuoteTests(ApiFactory api) => _api = api;

    private static int Status(JsonElement body) => body.GetProperty("statusCode").GetProperty("statusCode").GetInt32();

    [Fact]
    public async Task LineItemsToQuoteFrom()
    {
        // Two site types are created so that a line item filed under the other site type can be
        // shown not to appear.
        var siteTypeId = await _api.CreateSiteTypeAsync("Quote Site");
        var packageTypeId = await _api.CreateAsync("api/PackageType", new { packageTypeName = "Design" }, "api/PackageType", "packageTypeName", "Design", "packageTypeId");
        var unitTypeId = await _api.CreateAsync("api/UnitType", new { unitName = "Lot" }, "api/UnitType", "unitName", "Lot", "unitTypeId");
        await _api.CreateLineItemAsync("Tower design", 5000, new { sapMaterialId = "SAP-D1", vendorMaterialNumber = "VM-D1", lineItemName = "Tower design", packageTypeId, unitTypeId, siteTypeId });
        await _api.CreateLineItemAsync("Other site item", 10, new { sapMaterialId = "SAP-D2", vendorMaterialNumber = "VM-D2", lineItemName = "Other site item", packageTypeId, unitTypeId, siteTypeId = await _api.CreateSiteTypeAsync("Other Site") });
        // The route takes the site type description and the package type name as path segments.
        // The space in Quote Site is escaped by the URI handling.
        var items = await ApiFactory.Json(await _api.CreateClient().GetAsync("api/QuoteLineItem/Quote Site/Design"));
        var item = Assert.Single(items.EnumerateArray());
        // Only the Tower design item matches both segments. Its price comes back as a number and
        // its unit comes back by name.
        Assert.Equal(("Tower design", 5000.0, "Lot"), (item.GetProperty("lineItemName").GetString(), item.GetProperty("price").GetDouble(), item.GetProperty("unitName").GetString()));
    }

    [Fact]
    public async Task ReadAndConfirmQuotes()
    {
        var client = _api.CreateClient();
        // CreateQuotedProjectAsync returns the project id, its quote id and a third value that
        // this test does not use.
        var (projectId, quoteId, _) = await _api.CreateQuotedProjectAsync("Confirm Kop");
        Assert.Contains((await ApiFactory.Json(await client.GetAsync("api/Quotes"))).EnumerateArray(),
            q => q.GetProperty("clientQuoteId").GetInt32() == quoteId && q.GetProperty("projectName").GetString() == "Confirm Kop");
        // Confirmation is reached by PUT, so a GET on that route answers 405.
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await client.GetAsync("api/Quotes/ConfirmQuote/" + quoteId)).StatusCode);
        Assert.False((await ApiFactory.Json(await client.GetAsync("api/LineItemQuotes/GetQuoteDetails/" + quoteId))).GetProperty("quoteAccepted").GetBoolean());
        Assert.Equal(HttpStatusCode.OK, (await client.PutAsync("api/Quotes/ConfirmQuote/" + quoteId, null)).StatusCode);
        Assert.True((await ApiFactory.Json(await client.GetAsync("api/LineItemQuotes/GetQuoteDetails/" + quoteId))).GetProperty("quoteAccepted").GetBoolean());
        var lines = await ApiFactory.Json(await client.GetAsync("api/LineItemQuotes/" + quoteId));
        // The lines of the helper-made quote add up to 3500 when each price is multiplied by its
        // quantity.
        Assert.Equal(3500, lines.EnumerateArray().Sum(l => l.GetProperty("price").GetDouble() * l.GetProperty("lineItemQuantity").GetInt32()));
        Assert.All(lines.EnumerateArray(), l => Assert.Equal("Confirm Kop Client", l.GetProperty("clientName").GetString()));

        // Adds a second, empty quote for the same project; this quote is never confirmed.
        await (await _api.AdminAsync()).PostAsJsonAsync("api/QuoteLineItem/CreateQuote", new
        {
            projectId, programManagent = new object[0], designPackages = new object[0], buildPackages = new object[0], packageTypeLineItems = new object[0]
        });
        var quotes = await ApiFactory.Json(await client.GetAsync("api/Quotes/" + projectId));
        Assert.Equal(2, quotes.GetArrayLength());
        // quotes[1] is taken to be the newer quote. Confirming it while another quote is already
        // confirmed answers 405, and GetConfirmed still returns the first quote.
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await client.PutAsync("api/Quotes/ConfirmQuote/" + quotes[1].GetProperty("clientQuoteId").GetInt32(), null)).StatusCode);
        Assert.Equal(quoteId, (await ApiFactory.Json(await client.GetAsync("api/Quotes/GetConfirmed/" + projectId))).GetProperty("clientQuoteId").GetInt32());
    }

    [Fact]
    public async Task UploadClientPurchaseOrder()
    {
        // The slash in Order/Drift becomes an underscore in the stored file name that is checked
        // at the end.
        var (projectId, quoteId, _) = await _api.CreateQuotedProjectAsync("Order/Drift");
        await _api.CreateUserAsync("Financial Officer", "finance", "Fin@12345");
        await _api.CreateUserAsync("Draftsperson", "podrafter", "Dr@12345");
        var drafter = _api.As(await _api.TokenAsync("podrafter", "Dr@12345"));
        // A Draftsperson is refused with 403, while the Financial Officer below may upload.
        Assert.Equal(HttpStatusCode.Forbidden, (await drafter.PostAsync("api/PurchaseOrder/uploadPurchaseOrder/" + quoteId, ApiFactory.FileForm("po", "order"))).StatusCode);
        var finance = _api.As(await _api.TokenAsync("finance", "Fin@12345"));
        // An empty file answers 400, the first real file 201, and any further upload for the same
        // quote 406 Not Acceptable.
        Assert.Equal(HttpStatusCode.BadRequest, (await finance.PostAsync("api/PurchaseOrder/uploadPurchaseOrder/" + quoteId, ApiFactory.FileForm("po", ""))).StatusCode);
        Assert.Equal(HttpStatusCode.Created, (await finance.PostAsync("api/PurchaseOrder/uploadPurchaseOrder/" + quoteId, ApiFactory.FileForm("po", "purchase order 77"))).StatusCode);
        Assert.Equal((HttpStatusCode)406, (await finance.PostAsync("api/PurchaseOrder/uploadPurchaseOrder/" + quoteId, ApiFactory.FileForm("po", "again"))).StatusCode);
        var order = await finance.GetAsync("api/PurchaseOrder/" + quoteId);
        Assert.Equal("application/pdf", order.Content.Headers.ContentType.MediaType);
        Assert.Equal("purchase order 77", await order.Content.ReadAsStringAsync());
        // The file is stored under Resources/PurchaseOrder in the API's source folder as
        // {projectId}_Order_Drift_Purchase_Order.pdf. For example, project 5 gives
        // 5_Order_Drift_Purchase_Order.pdf.
        Assert.True(File.Exists(Path.Combine(ApiFactory.SrcDir, "Resources", "PurchaseOrder", projectId + "_Order_Drift_Purchase_Order.pdf")));
    }

    [Fact]
    public async Task RecordInvoicePayment()
    {
        var admin = await _api.AdminAsync();
        // Invoice types are set up before any invoice is generated.
        await _api.EnsureInvoiceTypesAsync();
        var (projectId, quoteId, _) = await _api.CreateQuotedProjectAsync("Paid Veld");
        // The quote is confirmed before the initial invoice is generated.
        await admin.PutAsync("api/Quotes/ConfirmQuote/" + quoteId, null);
        // invoiceAmount is a percentage sent as text, 30 here.
        Assert.True((await admin.PostAsJsonAsync("api/ClientInvoice/GenerateInitial", new { projectId, invoiceAmount = "30" })).IsSuccessStatusCode);
        var initial = await ApiFactory.Json(await admin.GetAsync("api/Invoicing/GetInitialInvoice/" + quoteId));
        Assert.Equal("30", initial.GetProperty("invoicePercentage").GetString());
        var invoiceId = initial.GetProperty("invoiceId").GetInt32();

        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsJsonAsync("api/Invoicing/UpdateInvoice/" + invoiceId, new { invoiceReceiptNumber = 880001 })).StatusCode);
        Assert.True((await admin.PostAsJsonAsync("api/ClientInvoice/GenerateFinal", new { projectId })).IsSuccessStatusCode);
        var final = await ApiFactory.Json(await admin.GetAsync("api/Invoicing/GetFinalInvoice/" + quoteId));
        // The final invoice covers the remainder: 100 minus the initial 30 gives 70.
        Assert.Equal("70", final.GetProperty("invoicePercentage").GetString());
        var finalId = final.GetProperty("invoiceId").GetInt32();
        // Receipt number 880001 is already on the initial invoice, so reusing it on the final
        // invoice answers 405.
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await admin.PutAsJsonAsync("api/Invoicing/UpdateInvoice/" + finalId, new { invoiceReceiptNumber = 880001 })).StatusCode);

        // The proof of payment upload answers with its new id as plain text.
        var proofId = int.Parse(await (await admin.PostAsync("api/Invoicing/CaptureProofOfPayment/" + invoiceId, ApiFactory.FileForm("pop", "bank slip"))).Content.ReadAsStringAsync());
        // Marking the invoice paid records the receipt number, links the proof of payment and sets
        // datePaid to today, as the next read shows.
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsJsonAsync("api/Invoicing/UpdatePaidDate/" + invoiceId, new { invoiceReceiptNumber = 880001, proofOfPaymentId = proofId })).StatusCode);
        var paid = await ApiFactory.Json(await admin.GetAsync("api/Invoicing/GetInitialInvoice/" + quoteId));
        Assert.Equal((880001, proofId, DateTime.Today), (paid.GetProperty("invoiceReceiptNumber").GetInt32(), paid.GetProperty("proofOfPaymentId").GetInt32(), paid.GetProperty("datePaid").GetDateTime()));
        Assert.Equal("bank slip", await (await admin.GetAsync("api/Invoicing/GetProofOfPaymentPdf/" + proofId)).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task DashboardFigures()
    {
        var admin = await _api.AdminAsync();
        var statuses = await ApiFactory.Json(await admin.GetAsync("api/ProjectStatus"));
        // The projects below use statuses 12 and 18, so stages are added until the highest status
        // id is at least 18. The pattern is not >= 18 also holds when the list is empty and Max
        // yields null. For example, with a highest id of 16 and ids rising by one, Stage 0 and
        // Stage 1 are posted.
        for (var n = 0; statuses.EnumerateArray().Max(s => (int?)s.GetProperty("projectStatusId").GetInt32()) is not >= 18; n++)
        {
            Assert.True((await admin.PostAsJsonAsync("api/ProjectStatus", new { statusName = "Stage " + n })).IsSuccessStatusCode);
            statuses = await ApiFactory.Json(await admin.GetAsync("api/ProjectStatus"));
        }
        string Name(int id) => statuses.EnumerateArray().Single(s => s.GetProperty("projectStatusId").GetInt32() == id).GetProperty("statusName").GetString();
        // Each count route returns a bare JSON number.
        async Task<int> Count(string route) => (await ApiFactory.Json(await admin.GetAsync("api/Reporting/" + route))).GetInt32();
        // Counts are taken before any projects are created, so the assertions check only the
        // increase.
        var before = (await Count("GetTotalProjects"), await Count("GetTotalProjectsOngoing"), await Count("GetTotalSiteVisitsRequested"));

        var towers = await _api.CreateSiteTypeAsync("Dash Towers");
        var roofs = await _api.CreateSiteTypeAsync("Dash Roofs");
        // The third argument is the status id that the progress check below reads back: two tower
        // projects at 12 and one roof project at 18.
        await _api.CreateProjectAsync("Dash 1", null, 12, towers);
        await _api.CreateProjectAsync("Dash 2", null, 12, towers);
        await _api.CreateProjectAsync("Dash 3", null, 18, roofs);

        // Adding three projects raises the total by 3, while ongoing projects and requested site
        // visits each rise by 2, because the project at status 18 counts in neither.
        Assert.Equal((before.Item1 + 3, before.Item2 + 2, before.Item3 + 2), (await Count("GetTotalProjects"), await Count("GetTotalProjectsOngoing"), await Count("GetTotalSiteVisitsRequested")));
        var totals = await ApiFactory.Json(await admin.GetAsync("api/Reporting/GetTotalSiteTypes"));
        int Total(string siteType) => totals.EnumerateArray().Single(t => t.GetProperty("siteTypeDescription").GetString() == siteType).GetProperty("total").GetInt32();
        Assert.Equal((2, 1), (Total("Dash Towers"), Total("Dash Roofs")));
        // GetProgressbySiteTypes lists, for each site type, its statuses by description together
        // with a total for each status.
        var progress = (await ApiFactory.Json(await admin.GetAsync("api/Reporting/GetProgressbySiteTypes"))).EnumerateArray()
            .Single(p => p.GetProperty("siteTypeDescription").GetString() == "Dash Towers").GetProperty("statusses").EnumerateArray().ToArray();
        // Statuses are matched through Name because the report gives descriptions rather than ids.
        // The towers show 2 at status 12 and 0 at status 18.
        Assert.Equal(2, progress.Single(s => s.GetProperty("statusDescription").GetString() == Name(12)).GetProperty("total").GetInt32());
        Assert.Equal(0, progress.Single(s => s.GetProperty("statusDescription").GetString() == Name(18)).GetProperty("total").GetInt32());
    }

    [Fact]
    public async Task SendTestEmail()
    {
        Assert.Equal("success", await (await _api.CreateClient().PostAsync("api/Mail", null)).Content.ReadAsStringAsync());
        // Carriage returns are stripped so that the To header line matches in the SMTP log
        // whichever line ending it uses.
        Assert.Contains("To: Test Name <test.recipient@mail.example>\n", ApiFactory.Log(ApiFactory.SmtpLog).Replace("\r", ""));
    }

    [Fact]
    public async Task WeatherForecastSample()
    {
        var forecasts = await ApiFactory.Json(await _api.CreateClient().GetAsync("WeatherForecast"));
        Assert.Equal(5, forecasts.GetArrayLength());
        Assert.All(forecasts.EnumerateArray(), f =>
            Assert.Equal(32 + (int)(f.GetProperty("temperatureC").GetInt32() / 0.5556), f.GetProperty("temperatureF").GetInt32()));
    }
}
