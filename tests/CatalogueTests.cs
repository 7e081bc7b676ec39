/*
 * Drives the program's catalogue, project and document endpoints over HTTP through the shared
 * ApiFactory, mostly as the administrator. Each test makes its own rows under its own names, since
 * all tests write to one database. The tests check create, read, update and delete, and the status
 * codes the API gives for duplicates, missing rows and calls without a token. They also check that
 * uploaded files read back with the same content. Tests of uploads that mail staff look for the
 * mail's headers in the SMTP log.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

[Collection("api")]
public class CatalogueTests
{
    private readonly ApiFactory _api;
    public CatalogueTests(ApiFactory api) => _api = api;

    [Fact]
    public async Task ManageClients()
    {
        var id = await _api.CreateClientAsync("Crud Client");
        var admin = await _api.AdminAsync();
        // Reading the client into a JsonObject lets the PUT send back every field as read, with
        // only the name changed.
        var client = (await ApiFactory.Json(await admin.GetAsync("api/Client/" + id))).Deserialize<JsonObject>();
        client["clientName"] = "Crud Client Ltd";
        Assert.True((await admin.PutAsJsonAsync("api/Client/" + id, client)).IsSuccessStatusCode);
        Assert.Equal("Crud Client Ltd", (await ApiFactory.Json(await admin.GetAsync("api/Client/" + id))).GetProperty("clientName").GetString());
        // Deleting a client must succeed with any 2xx code, and the read after it must give 404.
        Assert.True((await admin.DeleteAsync("api/Client/" + id)).IsSuccessStatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/Client/" + id)).StatusCode);
    }

    [Fact]
    public async Task ManageSuppliers()
    {
        // The VAT number follows the name, so Steel Co and Iron Co each have their own; the clash
        // checks below mix the two.
        object Supplier(string name) => new
        {
            supplierName = name, email = "sales@supplier.example", supplierTelNo = "0120000000", supplierFaxNo = "0120000001", supplierVatNo = "VAT " + name,
            supplierPoBox = "PO Box 9", supplierStreetAddress = "9 Steel Road", supplierCity = "Pretoria", supplierProvince = "Gauteng", supplierZipCode = "0001"
        };
        var admin = await _api.AdminAsync();
        var id = await _api.CreateAsync("api/Suppliers", Supplier("Steel Co"), "api/Suppliers/getSuppliers", "supplierName", "Steel Co", "supplierId");
        // Posting the same supplier again must be refused with 405 Method Not Allowed, the code
        // these endpoints give a duplicate.
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await admin.PostAsJsonAsync("api/Suppliers", Supplier("Steel Co"))).StatusCode);
        Assert.Equal("sales@supplier.example", (await ApiFactory.Json(await admin.GetAsync("api/Suppliers/" + id))).GetProperty("email").GetString());
        // SerializeToNode turns the anonymous body into a node whose single property can be
        // changed.
        var newEmail = JsonSerializer.SerializeToNode(Supplier("Steel Co"));
        newEmail["email"] = "orders@supplier.example";
        // Changing only the email of the same supplier is accepted.
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsJsonAsync("api/Suppliers/" + id, newEmail)).StatusCode);
        // Iron Co now exists, so the two edits below can clash with it.
        var otherId = await _api.CreateAsync("api/Suppliers", Supplier("Iron Co"), "api/Suppliers/getSuppliers", "supplierName", "Iron Co", "supplierId");
        var changedVat = JsonSerializer.SerializeToNode(Supplier("Steel Co"));
        changedVat["supplierVatNo"] = "VAT Iron Co";
        // Steel Co keeping its name but taking Iron Co's VAT number must give 405.
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await admin.PutAsJsonAsync("api/Suppliers/" + id, changedVat)).StatusCode);
        var changedName = JsonSerializer.SerializeToNode(Supplier("Iron Co"));
        changedName["supplierVatNo"] = "VAT Steel Co";
        // Taking Iron Co's name while keeping Steel Co's own VAT number must also give 405, so a
        // clashing name alone is refused.
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await admin.PutAsJsonAsync("api/Suppliers/" + id, changedName)).StatusCode);
        // Supplier("Steel Works") changes both name and VAT number to values no other supplier
        // has, so it is accepted.
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsJsonAsync("api/Suppliers/" + id, Supplier("Steel Works"))).StatusCode);
        Assert.Equal("Steel Works", (await ApiFactory.Json(await admin.GetAsync("api/Suppliers/" + id))).GetProperty("supplierName").GetString());
        // Supplier deletes must answer 202 Accepted exactly.
        Assert.Equal(HttpStatusCode.Accepted, (await admin.DeleteAsync("api/Suppliers/" + id)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/Suppliers/" + id)).StatusCode);
    }

    [Fact]
    public async Task ManageSiteTypes()
    {
        // A full round trip: create, find in the list, read, rename to Rooftop mast, delete, then
        // 404.
        await _api.CrudAsync("api/SiteType", "api/SiteType", "siteTypeId", "siteTypeName", n => new { siteTypeName = n, siteTypeDescription = "d" }, "Rooftop", "Rooftop mast");
        var admin = await _api.AdminAsync();
        var usedId = await _api.CreateSiteTypeAsync("Tower");
        var otherId = await _api.CreateSiteTypeAsync("Monopole");
        // Renaming Monopole to the name Tower already holds must give 405.
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await admin.PutAsJsonAsync("api/SiteType/" + otherId, new { siteTypeName = "Tower", siteTypeDescription = "other" })).StatusCode);
        // A project now points at Tower, so Tower can no longer be deleted.
        await _api.CreateProjectAsync("Tower Hill", null, null, usedId);
        var inUse = await admin.DeleteAsync("api/SiteType/" + usedId);
        // The refused delete comes back as 500 with the plain body Database Failure, not as a 4xx
        // code.
        Assert.Equal(HttpStatusCode.InternalServerError, inUse.StatusCode);
        Assert.Equal("Database Failure", await inUse.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ManagePackageTypes()
    {
        await _api.CrudAsync("api/PackageType", "api/PackageType", "packageTypeId", "packageTypeName", n => new { packageTypeName = n }, "Civil", "Civil works");
    }

    [Fact]
    public async Task ManageUnitTypes()
    {
        await _api.CrudAsync("api/UnitType", "api/UnitType", "unitTypeId", "unitName", n => new { unitName = n }, "Metre", "Metres");
    }

    [Fact]
    public async Task ManageDrawingTypes()
    {
        // drawingType1 is the property the API uses for the drawing type's name.
        await _api.CrudAsync("api/DrawingType", "api/DrawingType", "drawingTypeId", "drawingType1", n => new { drawingType1 = n }, "Layout", "Site layout");
    }

    // Invoice type descriptions are claim percentages: the invoices parse every one of them.
    [Fact]
    public async Task ManageInvoiceTypes()
    {
        await _api.CrudAsync("api/InvoiceType", "api/InvoiceType", "invoiceTypeId", "invoiceTypeDescription", n => new { invoiceTypeDescription = n }, "45", "55");
    }

    [Fact]
    public async Task ManageProjectStatuses()
    {
        var admin = await _api.AdminAsync();
        // Updates go to api/ProjectStatus/updatActualStatus/{id}, while reads and deletes use
        // api/ProjectStatus/{id}, hence the editPath argument.
        await _api.CrudAsync("api/ProjectStatus", "api/ProjectStatus", "projectStatusId", "statusName", n => new { statusName = n }, "Surveyed", "Survey approved",
            "api/ProjectStatus/updatActualStatus");
        // Building is created outside CrudAsync, so it is not deleted and can be given to a
        // project.
        var statusId = await _api.CreateAsync("api/ProjectStatus", new { statusName = "Building" }, "api/ProjectStatus", "statusName", "Building", "projectStatusId");
        var projectId = await _api.CreateProjectAsync("Status Farm");
        // Here the id in the route is the project's and the body names the status, so this PUT
        // moves the project to Building.
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsJsonAsync("api/ProjectStatus/" + projectId, new { projectStatusId = statusId })).StatusCode);
        // The project read back must show its new status by name.
        Assert.Equal("Building", (await ApiFactory.Json(await admin.GetAsync("api/Project/" + projectId))).GetProperty("projectStatusName").GetString());
    }

    [Fact]
    public async Task ManageLineItemsAndPrices()
    {
        var admin = await _api.AdminAsync();
        var siteTypeId = await _api.CreateSiteTypeAsync("Greenfield");
        // The package type, unit and site type are created first so the line item can point at all
        // three.
        var packageTypeId = await _api.CreateAsync("api/PackageType", new { packageTypeName = "Build" }, "api/PackageType", "packageTypeName", "Build", "packageTypeId");
        var unitTypeId = await _api.CreateAsync("api/UnitType", new { unitName = "Each" }, "api/UnitType", "unitName", "Each", "unitTypeId");
        var item = new { sapMaterialId = "SAP-100", vendorMaterialNumber = "VM-100", lineItemName = "Lattice mast", packageTypeId, unitTypeId, siteTypeId };
        // item is passed as the whole body, so the line item carries the three lookups; its first
        // price is 900.
        var id = await _api.CreateLineItemAsync("Lattice mast", 900, item);
        // The same line item posted again, same SAP material id included, must give 405.
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await admin.PostAsJsonAsync("api/LineItem", item)).StatusCode);
        // A second price dated one minute later. Its reply is not checked, but the steps below
        // need it stored.
        await admin.PostAsJsonAsync("api/Price", new { price1 = 950.5, priceSetDate = DateTime.Now.AddMinutes(1), lineItemId = id });

        var listed = (await ApiFactory.Json(await admin.GetAsync("api/LineItem"))).EnumerateArray().Single(l => l.GetProperty("lineItemId").GetInt32() == id);
        // The list must show 950.5, the later-dated price, not the 900 set first.
        Assert.Equal(950.5, listed.GetProperty("price").GetDouble());
        // The list also carries the names of the package type, unit and site type, not only their
        // ids.
        Assert.Equal(("Build", "Each", "Greenfield"), (listed.GetProperty("packageTypeName").GetString(), listed.GetProperty("unitName").GetString(), listed.GetProperty("siteTypeName").GetString()));
        // The single-item read returns all its prices, here an array of two.
        Assert.Equal(2, (await ApiFactory.Json(await admin.GetAsync("api/LineItem/" + id))).GetProperty("price").GetArrayLength());
        // Both prices also appear in the full price list under this line item's id.
        Assert.Equal(2, (await ApiFactory.Json(await admin.GetAsync("api/Price"))).EnumerateArray().Count(p => p.GetProperty("lineItemId").GetInt32() == id));

        // Guy wire takes SAP-101, so the edit below can clash with it.
        await _api.CreateLineItemAsync("Guy wire", 40, new { sapMaterialId = "SAP-101", vendorMaterialNumber = "VM-101", lineItemName = "Guy wire", packageTypeId, unitTypeId, siteTypeId });
        // Giving the mast Guy wire's SAP material id must give 405.
        Assert.Equal(HttpStatusCode.MethodNotAllowed, (await admin.PutAsJsonAsync("api/LineItem/" + id, new { lineItemId = id, sapMaterialId = "SAP-101", item.vendorMaterialNumber, item.lineItemName, packageTypeId, unitTypeId, siteTypeId })).StatusCode);
        // Renaming while keeping its own SAP-100 is accepted.
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsJsonAsync("api/LineItem/" + id, new { lineItemId = id, item.sapMaterialId, item.vendorMaterialNumber, lineItemName = "Monopole", packageTypeId, unitTypeId, siteTypeId })).StatusCode);
        Assert.Equal("Monopole", (await ApiFactory.Json(await admin.GetAsync("api/LineItem/" + id))).GetProperty("lineItemName").GetString());
        // Line item deletes must answer 202 Accepted.
        Assert.Equal(HttpStatusCode.Accepted, (await admin.DeleteAsync("api/LineItem/" + id)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/LineItem/" + id)).StatusCode);
    }

    [Fact]
    public async Task ManageProjects()
    {
        var admin = await _api.AdminAsync();
        var clientId = await _api.CreateClientAsync("Project Client");
        var statusId = await _api.CreateAsync("api/ProjectStatus", new { statusName = "Planned" }, "api/ProjectStatus", "statusName", "Planned", "projectStatusId");
        var siteTypeId = await _api.CreateSiteTypeAsync("Project Type");
        // All three lookups are set so the list can show their names.
        var id = await _api.CreateProjectAsync("River Mast", clientId, statusId, siteTypeId);
        // Single picks this test's project by id out of a list that also holds other tests'
        // projects.
        var listed = (await ApiFactory.Json(await admin.GetAsync("api/Project"))).EnumerateArray().Single(p => p.GetProperty("projectId").GetInt32() == id);
        Assert.Equal(("Project Client", "Planned", "Project Type"),
            (listed.GetProperty("clientName").GetString(), listed.GetProperty("projectStatusName").GetString(), listed.GetProperty("siteTypeName").GetString()));

        // The whole project is read into a JsonObject so the PUT sends back every field with only
        // the region changed.
        var project = (await ApiFactory.Json(await admin.GetAsync("api/Project/" + id))).Deserialize<JsonObject>();
        project["region"] = "Limpopo";
        // The PUT answers with the updated project, whose region must already read Limpopo.
        Assert.Equal("Limpopo", (await ApiFactory.Json(await admin.PutAsJsonAsync("api/Project/" + id, project))).GetProperty("region").GetString());
        Assert.Equal(HttpStatusCode.OK, (await admin.DeleteAsync("api/Project/" + id)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/Project/" + id)).StatusCode);
    }

    [Fact]
    public async Task CreateProjectWithoutRequiredFieldsIsRefused()
    {
        // Unlike CreateProjectAsync, which fills every string with Yes, this body has only a name
        // and must be refused with 400.
        var response = await (await _api.AdminAsync()).PostAsJsonAsync("api/Project", new { projectName = "Half" });
        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
    }

    [Fact]
    public async Task CaptureTechnicalSiteSurvey()
    {
        var admin = await _api.AdminAsync();
        var projectId = await _api.CreateProjectAsync("Survey Ridge");
        // tssId takes the project id. Json fails the test unless the attendee post succeeds.
        await ApiFactory.Json(await admin.PostAsJsonAsync("api/Project/CreateAttendee", new { tssId = projectId, attendeeName = "Lerato", attendeeCompany = "Client", attendeeContactDetails = "0821110000" }));
        // GetAttendees answers with one attendee object, not an array.
        Assert.Equal("Lerato", (await ApiFactory.Json(await admin.GetAsync("api/Project/GetAttendees/" + projectId))).GetProperty("attendeeName").GetString());
        // An unknown project id must give 404.
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/Project/GetAttendees/999999")).StatusCode);
        // The file name is the project id, which names the project the upload belongs to; the
        // content is sent as image/png.
        var upload = await admin.PostAsync("api/Project/UploadTSS", ApiFactory.FileForm(projectId.ToString(), "tss drawing", "image/png"));
        // The upload answers with the path it saved to. That path must lie under src because the
        // factory made src the current directory.
        Assert.StartsWith(ApiFactory.SrcDir, await upload.Content.ReadAsStringAsync());
        // GetPhoto must return the stored content unchanged.
        Assert.Equal("tss drawing", await (await admin.GetAsync("api/Project/GetPhoto/" + projectId)).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task CaptureConstructionDetails()
    {
        var admin = await _api.AdminAsync();
        var projectId = await _api.CreateProjectAsync("Build Plain");
        // Both uploads take the project id as the file name and are sent as application/pdf by
        // default.
        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("api/ConstructionDetails/CaptureEquipmentHousing", ApiFactory.FileForm(projectId.ToString(), "housing"))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("api/ConstructionDetails/CaptureCoolingSystemDocument", ApiFactory.FileForm(projectId.ToString(), "cooling"))).StatusCode);
        // A file name that is no project's id must give 404.
        Assert.Equal(HttpStatusCode.NotFound, (await admin.PostAsync("api/ConstructionDetails/CaptureEquipmentHousing", ApiFactory.FileForm("999999", "x"))).StatusCode);
        var project = await ApiFactory.Json(await admin.GetAsync("api/Project/" + projectId));
        // The project as read is sent back unchanged, and the documents must still be served after
        // this save.
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsJsonAsync("api/ConstructionDetails/" + projectId, project)).StatusCode);
        Assert.Equal("housing", await (await admin.GetAsync("api/ConstructionDetails/GetEquipmentHousingDoc/" + projectId)).Content.ReadAsStringAsync());
        var cooling = await admin.GetAsync("api/ConstructionDetails/GetCoolingSystemDoc/" + projectId);
        // The cooling document must be served as application/pdf, and the housing document
        // likewise below.
        Assert.Equal(("cooling", "application/pdf"), (await cooling.Content.ReadAsStringAsync(), cooling.Content.Headers.ContentType.MediaType));
        Assert.Equal("application/pdf", (await admin.GetAsync("api/ConstructionDetails/GetEquipmentHousingDoc/" + projectId)).Content.Headers.ContentType.MediaType);

        // A project name with a slash still names one file in the folder.
        var slashId = await _api.CreateProjectAsync("Plain 2/B");
        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("api/ConstructionDetails/CaptureEquipmentHousing", ApiFactory.FileForm(slashId.ToString(), "housing 2/B"))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsJsonAsync("api/ConstructionDetails/" + slashId, await ApiFactory.Json(await admin.GetAsync("api/Project/" + slashId)))).StatusCode);
        Assert.Equal("housing 2/B", await (await admin.GetAsync("api/ConstructionDetails/GetEquipmentHousingDoc/" + slashId)).Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ManageDrawings()
    {
        var admin = await _api.AdminAsync();
        var projectId = await _api.CreateProjectAsync("Drawn Hill");
        var typeId = await _api.CreateAsync("api/DrawingType", new { drawingType1 = "Elevation" }, "api/DrawingType", "drawingType1", "Elevation", "drawingTypeId");
        // The file name is the drawing type id; name, description and project id go as form
        // fields.
        var response = await admin.PostAsync("api/Drawing/Uploaddrawing", ApiFactory.FileForm(typeId.ToString(), "elevation drawing", "application/pdf",
            ("drawingName", "North elevation"), ("drawingDesc", "Mast from the north"), ("ProjectID", projectId.ToString())));
        // The reply body is the new drawing id as plain text.
        var id = int.Parse(await response.Content.ReadAsStringAsync());
        Assert.Equal("elevation drawing", await (await admin.GetAsync("api/Drawing/" + id)).Content.ReadAsStringAsync());
        var details = await ApiFactory.Json(await admin.GetAsync("api/Drawing/GetDrawing/" + id));
        // The stored file is named from the drawing type id and the drawing id, for example
        // /3_12.pdf for type 3 and drawing 12.
        Assert.EndsWith($"/{typeId}_{id}.pdf", details.GetProperty("drawingFile").GetString());
        // A file name that is no type id must give 500 with the body Internal server error.
        var malformed = await admin.PostAsync("api/Drawing/Uploaddrawing", ApiFactory.FileForm("not a type", "x"));
        Assert.Equal((HttpStatusCode.InternalServerError, "Internal server error"), (malformed.StatusCode, await malformed.Content.ReadAsStringAsync()));
        // A delete without a token must give 401, leaving the drawing for the checks below.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _api.CreateClient().DeleteAsync("api/Drawing/" + id)).StatusCode);
        // The details carry the drawing's name and its type's name, Elevation.
        Assert.Equal(("North elevation", "Elevation"), (details.GetProperty("name").GetString(), details.GetProperty("drawingType1").GetString()));
        Assert.Contains((await ApiFactory.Json(await admin.GetAsync("api/Drawing"))).EnumerateArray(), d => d.GetProperty("drawingId").GetInt32() == id);

        // The edit sends the stored file path back as read, along with the new name and
        // description.
        var edited = await ApiFactory.Json(await admin.PutAsJsonAsync("api/Drawing/" + id, new
        {
            name = "North elevation v2", drawingDescription = "Revised", drawingFile = details.GetProperty("drawingFile").GetString(), projectId, drawingTypeId = typeId
        }));
        Assert.Equal("North elevation v2", edited.GetProperty("name").GetString());
        Assert.Equal(HttpStatusCode.OK, (await admin.DeleteAsync("api/Drawing/" + id)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/Drawing/GetDrawing/" + id)).StatusCode);
    }

    [Fact]
    public async Task ManageAsBuiltDocuments()
    {
        var admin = await _api.AdminAsync();
        var projectId = await _api.CreateProjectAsync("Built Dune");
        // asBuiltFile is only a name in the JSON; nothing is uploaded.
        object AsBuilt(string name) => new { name, generatedDate = DateTime.Today, asBuiltDescription = "As built", asBuiltFile = "asbuilt.pdf", projectId };
        // The post answers with the new id as plain text.
        var id = int.Parse(await (await admin.PostAsJsonAsync("api/AsBuilt", AsBuilt("Dune as-built"))).Content.ReadAsStringAsync());
        Assert.Equal(HttpStatusCode.Unauthorized, (await _api.CreateClient().DeleteAsync("api/AsBuilt/" + id)).StatusCode);
        Assert.Equal("Dune as-built", (await ApiFactory.Json(await admin.GetAsync("api/AsBuilt/" + id))).GetProperty("name").GetString());
        Assert.Contains((await ApiFactory.Json(await admin.GetAsync("api/AsBuilt"))).EnumerateArray(), a => a.GetProperty("asBuiltId").GetInt32() == id);
        // The PUT answers with the updated record.
        Assert.Equal("Dune as-built v2", (await ApiFactory.Json(await admin.PutAsJsonAsync("api/AsBuilt/" + id, AsBuilt("Dune as-built v2")))).GetProperty("name").GetString());
        Assert.Equal(HttpStatusCode.OK, (await admin.DeleteAsync("api/AsBuilt/" + id)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/AsBuilt/" + id)).StatusCode);
    }

    [Fact]
    public async Task UploadCommissionReport()
    {
        var admin = await _api.AdminAsync();
        // The test expects the upload below to mail this Operations Manager.
        await _api.CreateEmployeeAsync("Operations Manager", "Olga", "0725556666", "olga@staff.example");
        var projectId = await _api.CreateProjectAsync("Commission Point", await _api.CreateClientAsync("Commission Client"));
        Assert.True((await admin.PostAsync("api/CommissionReport/uploadCommissionReport", ApiFactory.FileForm(projectId.ToString(), "commission v1"))).IsSuccessStatusCode);
        Assert.Equal("commission v1", await (await admin.GetAsync("api/CommissionReport/" + projectId)).Content.ReadAsStringAsync());
        // The SMTP log holds every mail of the run, so Contains only shows this mail is among
        // them. The subject names the project.
        Assert.Contains("Subject: Commission Report Uploaded for Commission Point", ApiFactory.Log(ApiFactory.SmtpLog));
        // The To header joins empName with the surname Tester that CreateEmployeeAsync always
        // gives.
        Assert.Contains("To: Olga Tester <olga@staff.example>", ApiFactory.Log(ApiFactory.SmtpLog));
        // The second upload must replace the file, and the read after it must return the second
        // content.
        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("api/CommissionReport/ReUploadCommissionReport", ApiFactory.FileForm(projectId.ToString(), "commission v2"))).StatusCode);
        Assert.Equal("commission v2", await (await admin.GetAsync("api/CommissionReport/" + projectId)).Content.ReadAsStringAsync());
        // First finds this project's row, since the list holds other tests' reports too.
        var listed = (await ApiFactory.Json(await admin.GetAsync("api/CommissionReport"))).EnumerateArray().First(c => c.GetProperty("projectId").GetInt32() == projectId);
        Assert.Equal("Commission Point", listed.GetProperty("projectName").GetString());
    }

    [Fact]
    public async Task ManageComplianceDocuments()
    {
        var admin = await _api.AdminAsync();
        var projectId = await _api.CreateProjectAsync("Comply Bend");
        // The file name is the project id; DocName and Description go as form fields.
        await ApiFactory.Json(await admin.PostAsync("api/ComplianceDocument/UploadComp", ApiFactory.FileForm(projectId.ToString(), "permit v1", "application/pdf",
            ("DocName", "Building permit"), ("Description", "Council approval"))));
        // The project is new, so it must have exactly one document.
        var document = Assert.Single((await ApiFactory.Json(await admin.GetAsync("api/ComplianceDocument/GetDocs/" + projectId))).EnumerateArray());
        Assert.Equal("Council approval", document.GetProperty("complianceDocumentDescription").GetString());
        var id = document.GetProperty("complianceDocumentId").GetInt32();
        // Compliance files are named from the project id and the document id, for example
        // /5_2.pdf, unlike drawings, which start with the type id.
        Assert.EndsWith($"/{projectId}_{id}.pdf", document.GetProperty("complianceDocument1").GetString());
        Assert.Equal("permit v1", await (await admin.GetAsync("api/ComplianceDocument/" + id)).Content.ReadAsStringAsync());
        // The re-upload is keyed by the document id, not the project id.
        await ApiFactory.Json(await admin.PostAsync("api/ComplianceDocument/ReUploadComplianceDocument", ApiFactory.FileForm(id.ToString(), "permit v2")));
        Assert.Equal("permit v2", await (await admin.GetAsync("api/ComplianceDocument/" + id)).Content.ReadAsStringAsync());

        // An edit names and describes the document; its file stays where the upload put it.
        var edited = document.Deserialize<JsonObject>();
        edited["name"] = "Building permit 2";
        edited.Remove("complianceDocument1");
        // Without a token the edit must give 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _api.CreateClient().PutAsJsonAsync("api/ComplianceDocument/" + id, edited)).StatusCode);
        await ApiFactory.Json(await admin.PutAsJsonAsync("api/ComplianceDocument/" + id, edited));
        // The list shows the new name; the project holds one document, so [0] is it.
        Assert.Equal("Building permit 2", (await ApiFactory.Json(await admin.GetAsync("api/ComplianceDocument/GetDocs/" + projectId)))[0].GetProperty("name").GetString());
        // The file still holds the second upload, though the edit sent no file path.
        Assert.Equal("permit v2", await (await admin.GetAsync("api/ComplianceDocument/" + id)).Content.ReadAsStringAsync());
        // Re-uploading to a document id that does not exist must give 500, not 404.
        Assert.Equal(HttpStatusCode.InternalServerError, (await admin.PostAsync("api/ComplianceDocument/ReUploadComplianceDocument", ApiFactory.FileForm("999999", "x"))).StatusCode);
    }

    [Fact]
    public async Task UploadSiteSignOff()
    {
        var admin = await _api.AdminAsync();
        // As with commission reports, the test expects the upload to mail this Operations Manager.
        await _api.CreateEmployeeAsync("Operations Manager", "Owen", "0726667777", "owen@staff.example");
        var projectId = await _api.CreateProjectAsync("Signed Flat", await _api.CreateClientAsync("Sign Client"));
        Assert.True((await admin.PostAsync("api/SiteSignOff/uploadSiteSignOff", ApiFactory.FileForm(projectId.ToString(), "sign-off v1"))).IsSuccessStatusCode);
        Assert.Equal("sign-off v1", await (await admin.GetAsync("api/SiteSignOff/" + projectId)).Content.ReadAsStringAsync());
        // The subject names the project; the SMTP log holds the mails of the whole run.
        Assert.Contains("Subject: Site Sign Off Uploaded for Signed Flat", ApiFactory.Log(ApiFactory.SmtpLog));
        Assert.Contains("To: Owen Tester <owen@staff.example>", ApiFactory.Log(ApiFactory.SmtpLog));
        // The second upload must replace the first, as the read after it shows.
        Assert.Equal(HttpStatusCode.OK, (await admin.PostAsync("api/SiteSignOff/ReUploadSiteSignOff", ApiFactory.FileForm(projectId.ToString(), "sign-off v2"))).StatusCode);
        Assert.Equal("sign-off v2", await (await admin.GetAsync("api/SiteSignOff/" + projectId)).Content.ReadAsStringAsync());
        // First picks this project's row among other tests' sign-offs.
        var listed = (await ApiFactory.Json(await admin.GetAsync("api/SiteSignOff"))).EnumerateArray().First(c => c.GetProperty("projectId").GetInt32() == projectId);
        Assert.Equal("Signed Flat", listed.GetProperty("projectName").GetString());
    }

    [Fact]
    public async Task RecordAcceptance()
    {
        var admin = await _api.AdminAsync();
        var projectId = await _api.CreateProjectAsync("Accepted Glen");
        // The post answers with the plain text Success, not the new id, so the id is found through
        // the list.
        Assert.Equal("Success", await (await admin.PostAsJsonAsync("api/AcceptanceDocument", new
        {
            acceptanceDocumentName = "Glen acceptance", dateCreated = DateTime.Today, acceptedDate = DateTime.Today, notes = "all good", acceptanceDocument1 = "glen.xlsx", projectId
        })).Content.ReadAsStringAsync());
        // Single works by name because no other test uses this name.
        var listed = (await ApiFactory.Json(await admin.GetAsync("api/AcceptanceDocument"))).EnumerateArray().Single(a => a.GetProperty("acceptanceDocumentName").GetString() == "Glen acceptance");
        Assert.Equal("Accepted Glen", listed.GetProperty("projectName").GetString());
        var id = listed.GetProperty("acceptanceDocumentId").GetInt32();
        var read = await ApiFactory.Json(await admin.GetAsync("api/AcceptanceDocument/" + id));
        Assert.Equal("all good", read.GetProperty("notes").GetString());
        // The single read carries the project's name too.
        Assert.Equal("Accepted Glen", read.GetProperty("projectName").GetString());
    }
}
