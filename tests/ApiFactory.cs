// Starts the real program (its Startup, controllers and repository) in-process on a fresh SQLite file,
// with src/ as the current directory, and signs in as the seeded administrator.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using WelteLin;
using WelteLin.Models;
using Xunit;

/// <summary>
/// Test classes marked Collection("api") share one ApiFactory from xUnit, so they run against one
/// host and one SQLite file. xUnit runs the tests of one collection one at a time, not in parallel.
/// </summary>
[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<ApiFactory> { }

public class ApiFactory : WebApplicationFactory<Startup>
{
    /// <summary>
    /// With the usual bin/&lt;configuration&gt;/&lt;framework&gt; output folder, four steps up from
    /// the test binaries reach the repository root, whose src folder holds the program.
    /// </summary>
    public static readonly string SrcDir = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src"));
    /// <summary>
    /// These are the files the tests read through Log. An environment variable of that name
    /// replaces the default path, and it is looked up again on every access.
    /// </summary>
    public static string SmtpLog => Environment.GetEnvironmentVariable("SMTP_LOG") ?? "/tmp/welte-smtp.log";
    public static string TwilioLog => Environment.GetEnvironmentVariable("TWILIO_LOG") ?? "/tmp/welte-twilio.log";
    /// <summary>
    /// Counter behind the unique ID numbers of CreateEmployeeAsync. It is static and bumped with
    /// Interlocked, so no two calls in the process get the same value.
    /// </summary>
    private static long _idNumbers;
    /// <summary>
    /// Administrator token, null until AdminAsync first signs in, then reused for every later admin
    /// client of this factory.
    /// </summary>
    private string _token;

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // The current directory is process-wide, so relative paths the program uses resolve under
        // src for every test in the run.
        Directory.SetCurrentDirectory(SrcDir);
        // A new GUID in the name gives each factory an empty database file of its own in the temp
        // folder.
        var db = Path.Combine(Path.GetTempPath(), "welte-test-" + Guid.NewGuid().ToString("N") + ".db");
        // The in-memory source is added after the program's own configuration, so its connection
        // string wins.
        builder.ConfigureAppConfiguration((context, config) => config.AddInMemoryCollection(
            new Dictionary<string, string> { ["ConnectionStrings:Connectionstring"] = "Data Source=" + db }));
    }

    public async Task<string> TokenAsync(string username, string password)
    {
        // This uses a client without a token. EnsureSuccessStatusCode makes a refused sign-in
        // throw here instead of returning, which is why the wrong-password test posts by hand.
        var response = await CreateClient().PostAsJsonAsync("api/User/Login", new { username, userPassword = password });
        response.EnsureSuccessStatusCode();
        return (await response.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("usrToken").GetString();
    }

    public HttpClient As(string token)
    {
        // Each call makes a new client, so setting its header never changes other clients.
        var client = CreateClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return client;
    }

    /// <summary>
    /// The first call signs in as the seeded administrator. After that, ??= skips the sign-in and
    /// reuses the stored token.
    /// </summary>
    public async Task<HttpClient> AdminAsync() => As(_token ??= await TokenAsync("admin", "Admin@2026"));

    // Fails with the status and body unless the call succeeded.
    public static async Task Ok(HttpResponseMessage response) =>
        Assert.True(response.IsSuccessStatusCode, response.StatusCode + " " + await response.Content.ReadAsStringAsync());

    public static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        // Checking success first makes a failed call report its status and body instead of a JSON
        // parse error.
        await Ok(response);
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }

    // Posts a new row, then finds its id in the list by the given property's value.
    public async Task<int> CreateAsync(string path, object body, string listPath, string property, string value, string idProperty)
    {
        var admin = await AdminAsync();
        var response = await admin.PostAsJsonAsync(path, body);
        await Ok(response);
        var list = await Json(await admin.GetAsync(listPath));
        // Last is used rather than Single because the database is shared and an earlier test may
        // have left a row with the same value. The newest row is taken to be the last one listed,
        // and no match throws.
        return list.EnumerateArray().Last(x => x.GetProperty(property).GetString() == value).GetProperty(idProperty).GetInt32();
    }

    /// <summary>
    /// Every client gets the same contact details; only the name, used to find its id, differs.
    /// </summary>
    public Task<int> CreateClientAsync(string name) => CreateAsync("api/Client", new
    {
        clientName = name, email = "office@client.example", telNo = "0110000000", faxNo = "0110000001", vatNo = "4111111111",
        poBox = "PO Box 1", streetAddress = "2 Client Street", city = "Johannesburg", province = "Gauteng", zipCode = "2000", companyRegNo = "2019/1/07"
    }, "api/Client/GetClients", "clientName", name, "clientId");

    public Task<int> CreateSiteTypeAsync(string name) =>
        CreateAsync("api/SiteType", new { siteTypeName = name, siteTypeDescription = name + " site" }, "api/SiteType", "siteTypeName", name, "siteTypeId");

    // A line item with one price; its material numbers are made from its name.
    public async Task<int> CreateLineItemAsync(string name, double price, object types = null)
    {
        var admin = await AdminAsync();
        // When types is given, it is posted as the whole body and name plays no part. The reply's
        // value property holds the new id as a string.
        var created = await Json(await admin.PostAsJsonAsync("api/LineItem", types ?? new { sapMaterialId = "SAP " + name, vendorMaterialNumber = "VM " + name, lineItemName = name }));
        var id = int.Parse(created.GetProperty("value").GetString());
        var priced = await admin.PostAsJsonAsync("api/Price", new { price1 = price, priceSetDate = DateTime.Now, lineItemId = id });
        // The price is dated now and must be answered with 201 Created.
        Assert.Equal(HttpStatusCode.Created, priced.StatusCode);
        return id;
    }

    // The invoice types that split a quote into a 30% initial and a 70% final claim.
    public async Task EnsureInvoiceTypesAsync()
    {
        var admin = await AdminAsync();
        // Replies are not checked, and each call posts both descriptions again.
        await admin.PostAsJsonAsync("api/InvoiceType", new { invoiceTypeDescription = "30" });
        await admin.PostAsJsonAsync("api/InvoiceType", new { invoiceTypeDescription = "70" });
    }

    // An employee of the given type (role); the ID number is made unique.
    public async Task<int> CreateEmployeeAsync(string type, string name, string phone, string email)
    {
        var admin = await AdminAsync();
        var types = await Json(await admin.GetAsync("api/EmployeeType"));
        // First throws if no employee type with that description exists in the database.
        var typeId = types.EnumerateArray().First(t => t.GetProperty("empTypeDescription").GetString() == type).GetProperty("empTypeId").GetInt32();
        var response = await admin.PostAsJsonAsync("api/Employee", new
        {
            empTypeId = typeId, empName = name, empSurname = "Tester", empInitials = "T", empHomeAddress = "3 Home Road", empEmailAddress = email,
            empIdnumber = (9000000000000 + Interlocked.Increment(ref _idNumbers)).ToString(), empStatus = "Active", empJob = type, phoneNumber = phone
        });
        await Ok(response);
        // The reply body is the new employee id as plain text.
        return int.Parse(await response.Content.ReadAsStringAsync());
    }

    // An employee of the given type with a sign-in; returns the employee id and the user id.
    public async Task<(int employeeId, int userId)> CreateUserAsync(string type, string username, string password, string phone = "0710000000")
    {
        var employeeId = await CreateEmployeeAsync(type, username, phone, username + "@staff.example");
        var admin = await AdminAsync();
        var response = await admin.PostAsJsonAsync("api/User/Register", new
        {
            employeeId, userEmail = username + "@staff.example", username, userPassword = password, securityQuestion = "Pet?", securityAnswer = "Rex"
        });
        // Registration must answer with the plain text Success.
        Assert.Equal("Success", await response.Content.ReadAsStringAsync());
        var users = await Json(await admin.GetAsync("api/User"));
        // Single needs the username to be unique in the shared database, so every caller must pass
        // a new one.
        return (employeeId, users.EnumerateArray().Single(u => u.GetProperty("username").GetString() == username).GetProperty("userId").GetInt32());
    }

    // Creates a row named name, finds it in the list, reads it, renames it to editedName, then deletes it.
    public async Task<int> CrudAsync(string path, string listPath, string idProperty, string nameProperty, Func<string, object> body,
        string name, string editedName, string editPath = null)
    {
        var admin = await AdminAsync();
        var id = await CreateAsync(path, body(name), listPath, nameProperty, name, idProperty);
        Assert.Equal(name, (await Json(await admin.GetAsync($"{path}/{id}"))).GetProperty(nameProperty).GetString());
        // editPath serves endpoints whose update route differs from the read and delete route,
        // such as project statuses.
        var edited = await admin.PutAsJsonAsync($"{editPath ?? path}/{id}", body(editedName));
        await Ok(edited);
        Assert.Equal(editedName, (await Json(await admin.GetAsync($"{path}/{id}"))).GetProperty(nameProperty).GetString());
        Assert.True((await admin.DeleteAsync($"{path}/{id}")).IsSuccessStatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync($"{path}/{id}")).StatusCode);
        return id;
    }

    // A form with one file part named as the front end names it (with an id), and text fields.
    public static MultipartFormDataContent FileForm(string fileName, string content, string contentType = "application/pdf", params (string, string)[] fields)
    {
        var form = new MultipartFormDataContent();
        var file = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(content));
        file.Headers.ContentType = new MediaTypeHeaderValue(contentType);
        // The file part is always named file. fileName carries the id, such as a project or
        // drawing type id.
        form.Add(file, "file", fileName);
        foreach (var (key, value) in fields)
        {
            form.Add(new StringContent(value), key);
        }
        return form;
    }

    // What a stand-in has printed so far.
    public static string Log(string path)
    {
        // FileShare.ReadWrite lets the log be read while a writer still holds it open; a missing
        // file throws.
        using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        return reader.ReadToEnd();
    }

    // A project with a client and site type, and a quote on it for 3 of a line item at 1000 and 2 at 250.
    public async Task<(int projectId, int quoteId, HttpResponseMessage quote)> CreateQuotedProjectAsync(string name)
    {
        var admin = await AdminAsync();
        var clientId = await CreateClientAsync(name + " Client");
        var siteTypeId = await CreateSiteTypeAsync(name + " Type");
        var projectId = await CreateProjectAsync(name, clientId, null, siteTypeId, p =>
        {
            p.SiteName = name + " Site";
            p.BsNumber = 4711;
            p.SignsInstalled = true;
            p.ManholeInstalled = false;
            p.CableLength = 35;
        });
        // Items are filled by index, so index 0 goes to programManagent and index 1 to
        // designPackages below.
        var items = new object[2];
        foreach (var (i, item, price, quantity) in new[] { (0, name + " Mast", 1000.0, 3), (1, name + " Fence", 250.0, 2) })
        {
            var id = await CreateLineItemAsync(item, price);
            // The quote carries its own price and quantity per item: 3 × 1000 = 3000 for the mast
            // and 2 × 250 = 500 for the fence.
            items[i] = new { lineItemId = id, lineItemName = item, price, quantity, sapMaterialId = "SAP " + item, unitName = "each" };
        }
        var quote = await admin.PostAsJsonAsync("api/QuoteLineItem/CreateQuote", new
        {
            projectId, clientQuoteNumber = 7, programManagent = items.Take(1), designPackages = items.Skip(1), buildPackages = new object[0], packageTypeLineItems = new object[0]
        });
        await Ok(quote);
        var quotes = await Json(await admin.GetAsync("api/Quotes/" + projectId));
        // The last quote listed for the project is taken as the one just made. The raw reply is
        // returned too, for callers that inspect it.
        return (projectId, quotes[quotes.GetArrayLength() - 1].GetProperty("clientQuoteId").GetInt32(), quote);
    }

    // Every required text of a project is "Yes" unless given; createProject returns the new row.
    public async Task<int> CreateProjectAsync(string name, int? clientId = null, int? statusId = null, int? siteTypeId = null, Action<Project> with = null)
    {
        var project = new Project { ProjectName = name, ClientId = clientId, ProjectStatusId = statusId, SiteTypeId = siteTypeId, GpsCoordinates = "-25.74, 28.19" };
        // with runs before the fill below, so strings it sets are kept and only those still null
        // become Yes.
        with?.Invoke(project);
        foreach (var property in typeof(Project).GetProperties())
        {
            // Only null string properties are filled; numbers, booleans and ids left null are sent
            // as they are.
            if (property.PropertyType == typeof(string) && property.GetValue(project) == null)
            {
                property.SetValue(project, "Yes");
            }
        }
        var rows = await Json(await (await AdminAsync()).PostAsJsonAsync("api/Project", project));
        // The reply is a JSON array whose first element is the new project row, and its projectId
        // is returned.
        return rows[0].GetProperty("projectId").GetInt32();
    }
}
