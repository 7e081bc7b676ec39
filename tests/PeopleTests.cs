/*
 * Integration tests that drive the staff side of the API over HTTP: accounts and roles, employees,
 * employee types, skills, teams, compliance and health and safety documents, and expiry reports.
 * The class receives an ApiFactory through its constructor. Its helpers create users, employees,
 * projects and signed-in clients, so each test creates the records it checks under names no other
 * test uses. Most tests create a record, read it back through its list and single routes, and edit
 * it. They then delete it and check that a later read answers 404 Not Found.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one at a time rather than in parallel.
/// </summary>
[Collection("api")]
public class PeopleTests
{
    /// <summary>
    /// Fixture through which every test reaches the server: plain clients, clients built from a
    /// token, and helpers that create records.
    /// </summary>
    private readonly ApiFactory _api;
    public PeopleTests(ApiFactory api) => _api = api;

    [Fact]
    public async Task SignInAndActByRole()
    {
        // The first item of the tuple is the employee id that the new account belongs to. The
        // sign-in response below must return that same id as employeeID.
        var (employeeId, _) = await _api.CreateUserAsync("Human Resource Manager", "hrm", "Hr@12345");
        var response = await _api.CreateClient().PostAsJsonAsync("api/User/Login", new { username = "hrm", userPassword = "Hr@12345" });
        Assert.Equal(employeeId, (await ApiFactory.Json(response)).GetProperty("employeeID").GetInt32());
        // This client is built from the Human Resource Manager token. It may list users, but
        // editing an employee type still answers 403, so this role can reach user data but not
        // type maintenance.
        var hrm = _api.As(await _api.TokenAsync("hrm", "Hr@12345"));
        Assert.Equal(HttpStatusCode.OK, (await hrm.GetAsync("api/User")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await hrm.PutAsJsonAsync("api/EmployeeType/1", new { empTypeDescription = "Boss" })).StatusCode);

        // A Draftsperson token gets 403 on the same user list, and a client with no token gets
        // 401. This separates a refusal based on role from a missing sign-in.
        await _api.CreateUserAsync("Draftsperson", "drafter", "Dr@12345");
        var drafter = _api.As(await _api.TokenAsync("drafter", "Dr@12345"));
        Assert.Equal(HttpStatusCode.Forbidden, (await drafter.GetAsync("api/User")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await _api.CreateClient().GetAsync("api/User")).StatusCode);
    }

    [Fact]
    public async Task ManageUserAccounts()
    {
        var admin = await _api.AdminAsync();
        // userId is the account id used in the user routes. It is distinct from employeeId, which
        // the second registration reuses.
        var (employeeId, userId) = await _api.CreateUserAsync("Draftsperson", "account", "Acc@12345");
        var second = await admin.PostAsJsonAsync("api/User/Register", new
        {
            employeeId, userEmail = "again@staff.example", username = "again", userPassword = "x", securityQuestion = "q", securityAnswer = "a"
        });
        // An employee can hold only one account: registering again for the same employeeId is
        // refused with 403, even by the admin.
        Assert.Equal(HttpStatusCode.Forbidden, second.StatusCode);

        var user = await ApiFactory.Json(await admin.GetAsync("api/User/" + userId));
        // The expected email shows that CreateUserAsync gives the account the username followed by
        // @staff.example.
        Assert.Equal("account@staff.example", user.GetProperty("userEmail").GetString());
        // Reading a single user without a token is refused with 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _api.CreateClient().GetAsync("api/User/" + userId)).StatusCode);

        // Passwords are kept salted: not as the plain SHA-256 of the password, and the seeded one is moved at sign-in.
        string Sha256(string text) => Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        Assert.NotEqual(Sha256("Acc@12345"), user.GetProperty("userPassword").GetString());
        // Picks the seeded admin account out of the full user list by its username. The admin has
        // already signed in through AdminAsync before this read.
        var adminUser = (await ApiFactory.Json(await admin.GetAsync("api/User"))).EnumerateArray().Single(u => u.GetProperty("username").GetString() == "admin");
        Assert.NotEqual(Sha256("Admin@2026"), adminUser.GetProperty("userPassword").GetString());
        // The edit sends an empty userPassword. The later sign-in with Acc@12345 still succeeds,
        // so an empty value leaves the stored password unchanged while the email and security
        // fields are replaced.
        var edit = new { employeeId, userEmail = "renamed@staff.example", username = "account", userPassword = "", securityQuestion = "Pet?", securityAnswer = "Rex" };
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsJsonAsync("api/User/" + userId, edit)).StatusCode);
        Assert.Equal("renamed@staff.example", (await ApiFactory.Json(await admin.GetAsync("api/User/" + userId))).GetProperty("userEmail").GetString());
        Assert.NotEmpty(await _api.TokenAsync("account", "Acc@12345"));

        // Deleting a user answers 202 Accepted rather than 200 or 204, and the account then reads
        // as 404.
        Assert.Equal(HttpStatusCode.Accepted, (await admin.DeleteAsync("api/User/" + userId)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/User/" + userId)).StatusCode);
    }

    [Fact]
    public async Task ManageEmployees()
    {
        var admin = await _api.AdminAsync();
        // Creates a Draftsperson employee named Eddie with the given phone number and email, and
        // returns the new employee id.
        var id = await _api.CreateEmployeeAsync("Draftsperson", "Eddie", "0712223333", "eddie@staff.example");
        var employee = await ApiFactory.Json(await admin.GetAsync("api/Employee/" + id));
        Assert.Equal("Eddie", employee.GetProperty("empName").GetString());
        var list = await ApiFactory.Json(await admin.GetAsync("api/Employee"));
        // The list route gives the type as its description under employeeType, while the single
        // read gives empTypeId.
        Assert.Contains(list.EnumerateArray(), e => e.GetProperty("employeeId").GetInt32() == id && e.GetProperty("employeeType").GetString() == "Draftsperson");

        // Reuses the first employee's empIdnumber with a different name and email. The repeated
        // identity number alone is enough for the API to answer 409 Conflict.
        var duplicate = await admin.PostAsJsonAsync("api/Employee", new
        {
            empTypeId = employee.GetProperty("empTypeId").GetInt32(), empName = "Copy", empSurname = "Cat", empInitials = "C", empHomeAddress = "x",
            empEmailAddress = "copy@staff.example", empIdnumber = employee.GetProperty("empIdnumber").GetString(), empStatus = "Active", empJob = "x"
        });
        Assert.Equal(HttpStatusCode.Conflict, duplicate.StatusCode);

        // The PUT sends the full record, not just the changed fields. Its response body is the
        // updated employee, which is checked here without a separate GET.
        var edited = await ApiFactory.Json(await admin.PutAsJsonAsync("api/Employee/" + id, new
        {
            empTypeId = employee.GetProperty("empTypeId").GetInt32(), empName = "Edward", empSurname = "Tester", empInitials = "E", empHomeAddress = "4 Road",
            empEmailAddress = "eddie@staff.example", empIdnumber = employee.GetProperty("empIdnumber").GetString(), empStatus = "Active", empJob = "Drafting", phoneNumber = "0712223333"
        }));
        Assert.Equal("Edward", edited.GetProperty("empName").GetString());
        // As with users, deleting an employee answers 202 Accepted and the record then reads as
        // 404.
        Assert.Equal(HttpStatusCode.Accepted, (await admin.DeleteAsync("api/Employee/" + id)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/Employee/" + id)).StatusCode);
    }

    [Fact]
    public async Task ManageEmployeeTypes()
    {
        // CrudAsync receives the write route, the list route, the id and text property names, a
        // builder for the request body, and two descriptions: Rigger and Senior Rigger.
        await _api.CrudAsync("api/EmployeeType", "api/EmployeeType", "empTypeId", "empTypeDescription", n => new { empTypeDescription = n }, "Rigger", "Senior Rigger");
        var duplicate = await (await _api.AdminAsync()).PostAsJsonAsync("api/EmployeeType", new { empTypeDescription = "Director" });
        // Posting the description Director, which this test treats as already present, is answered
        // with 405 Method Not Allowed rather than 409.
        Assert.Equal(HttpStatusCode.MethodNotAllowed, duplicate.StatusCode);
    }

    [Fact]
    public async Task ManageSkills()
    {
        // Skills are written at api/Skill but listed at api/Skill/GetSkills, so the two routes
        // differ here, unlike for employee types.
        await _api.CrudAsync("api/Skill", "api/Skill/GetSkills", "skillId", "skillDescription", n => new { skillDescription = n }, "Welding", "Arc welding");
    }

    [Fact]
    public async Task ManageEmployeeSkills()
    {
        var admin = await _api.AdminAsync();
        var employeeId = await _api.CreateEmployeeAsync("Draftsperson", "Sam", "0713334444", "sam@staff.example");
        // CreateAsync is given the body, the list route, the name property and value to match, and
        // the id property whose value it returns.
        var skillId = await _api.CreateAsync("api/Skill", new { skillDescription = "Surveying" }, "api/Skill/GetSkills", "skillDescription", "Surveying", "skillId");
        // Linking an employee to a skill answers with the plain text Success, not JSON.
        Assert.Equal("Success", await (await admin.PostAsJsonAsync("api/EmployeeSkill", new { employeeId, skillId })).Content.ReadAsStringAsync());
        var all = await ApiFactory.Json(await admin.GetAsync("api/EmployeeSkill"));
        Assert.Contains(all.EnumerateArray(), s => s.GetProperty("employeeId").GetInt32() == employeeId);
        // Read by employee id, this route gives one entry per linked skill, with the skill's
        // description as employeeSkillName.
        var skills = await ApiFactory.Json(await admin.GetAsync("api/EmployeeSkill/" + employeeId));
        Assert.Equal("Surveying", Assert.Single(skills.EnumerateArray()).GetProperty("employeeSkillName").GetString());
        // DELETE by employee id removes that employee's skill links, as the empty list that
        // follows shows.
        Assert.Equal(HttpStatusCode.OK, (await admin.DeleteAsync("api/EmployeeSkill/" + employeeId)).StatusCode);
        Assert.Empty((await ApiFactory.Json(await admin.GetAsync("api/EmployeeSkill/" + employeeId))).EnumerateArray());
    }

    [Fact]
    public async Task ManageTeams()
    {
        var admin = await _api.AdminAsync();
        // Creates the employee whom the new team names as its site manager.
        var managerId = await _api.CreateEmployeeAsync("Operations Manager", "Mandla", "0714445555", "mandla@staff.example");
        // AddTeam returns the created team as JSON, and teamId is read from it.
        var teamId = (await ApiFactory.Json(await admin.PostAsJsonAsync("api/Team/AddTeam", new { teamName = "Alpha", siteManagerEmployeeId = managerId, teamStatus = "Active" })))
            .GetProperty("teamId").GetInt32();
        var team = await ApiFactory.Json(await admin.GetAsync("api/Team/" + teamId));
        // Reads give the site manager as a display name, not an id. The expected value is first
        // name plus surname, and Tester is the surname that these helper-made employees carry.
        Assert.Equal("Mandla Tester", team.GetProperty("siteManagerEmployee").GetString());
        Assert.Contains((await ApiFactory.Json(await admin.GetAsync("api/Team"))).EnumerateArray(), t => t.GetProperty("siteManagerEmployee").GetString() == "Mandla Tester");

        var memberId = await _api.CreateEmployeeAsync("Draftsperson", "Mpho", "0715556666", "mpho@staff.example");
        var member = new { employeeId = memberId, teamId, dateAssigned = DateTime.Today };
        // EmployeeTeam answers with a JSON body whose statusCode property wraps a further
        // statusCode. That inner value is 201 the first time a member is added and 405 when the
        // same employee and team are posted again.
        Assert.Equal(201, (await ApiFactory.Json(await admin.PostAsJsonAsync("api/Team/EmployeeTeam", member))).GetProperty("statusCode").GetProperty("statusCode").GetInt32());
        Assert.Equal(405, (await ApiFactory.Json(await admin.PostAsJsonAsync("api/Team/EmployeeTeam", member))).GetProperty("statusCode").GetProperty("statusCode").GetInt32());
        var unknown = await admin.PostAsJsonAsync("api/Team/EmployeeTeam", new { employeeId = 999999, teamId, dateAssigned = DateTime.Today });
        // Posting employee id 999999, which no test creates, makes the call answer HTTP 500 with
        // the plain body DataBase failure.
        Assert.Equal((HttpStatusCode.InternalServerError, "DataBase failure"), (unknown.StatusCode, await unknown.Content.ReadAsStringAsync()));
        // Members are read through api/EmployeeTeam by team id, which gives each employee's first
        // name under employeeName.
        var members = await ApiFactory.Json(await admin.GetAsync("api/EmployeeTeam/" + teamId));
        Assert.Equal("Mpho", Assert.Single(members.EnumerateArray()).GetProperty("employeeName").GetString());

        var projectId = await _api.CreateProjectAsync("Team Site");
        var allocation = new { teamId, projectId, dateAssigned = DateTime.Today };
        // The first allocation is only parsed, not checked. Posting the same team, project and
        // date again is refused with a wrapped 405.
        await ApiFactory.Json(await admin.PostAsJsonAsync("api/Team/AllocateTeam", allocation));
        Assert.Equal(405, (await ApiFactory.Json(await admin.PostAsJsonAsync("api/Team/AllocateTeam", allocation))).GetProperty("statusCode").GetProperty("statusCode").GetInt32());
        var allocated = await ApiFactory.Json(await admin.GetAsync("api/Team/GetAllocatedTeams/" + projectId));
        Assert.Equal("Alpha", Assert.Single(allocated.EnumerateArray()).GetProperty("teamName").GetString());
        // Removal is a POST that carries the same allocation. Once the allocation is gone, a
        // second removal answers 404.
        await ApiFactory.Json(await admin.PostAsJsonAsync("api/Team/DeleteAllocatedTeam", allocation));
        Assert.Empty((await ApiFactory.Json(await admin.GetAsync("api/Team/GetAllocatedTeams/" + projectId))).EnumerateArray());
        Assert.Equal(HttpStatusCode.NotFound, (await admin.PostAsJsonAsync("api/Team/DeleteAllocatedTeam", allocation)).StatusCode);

        // A PUT with no body on the team route sets the team, created as Active, to Inactive, and
        // returns the updated team.
        Assert.Equal("Inactive", (await ApiFactory.Json(await admin.PutAsync("api/Team/" + teamId, null))).GetProperty("teamStatus").GetString());
    }

    [Fact]
    public async Task ManageEmployeeComplianceDocuments()
    {
        var admin = await _api.AdminAsync();
        var employeeId = await _api.CreateEmployeeAsync("Draftsperson", "Dora", "0716667777", "dora@staff.example");
        // employeeComplianceDoc1 starts empty. The path checked further down only appears after
        // the file has been uploaded.
        var document = new { employeeId, employeeComplianceDocName = "Medical", employeeComplianceDocDescription = "Fit for work", employeeComplianceDocExpiryDate = DateTime.Today.AddYears(1), employeeComplianceDoc1 = "" };
        // The create call answers with the new document id as plain text, which is parsed here.
        var documentId = int.Parse(await (await admin.PostAsJsonAsync($"api/EmployeeDocuments/uploadEmployeeDoc/{employeeId}", document)).Content.ReadAsStringAsync());
        // The first file upload, a multipart form built from the employee id and the file text,
        // answers 201 Created. A plain GET on the document id then returns the raw file content.
        Assert.Equal(HttpStatusCode.Created, (await admin.PutAsync($"api/EmployeeDocuments/uploadEmployeeDocFile/{documentId}", ApiFactory.FileForm(employeeId.ToString(), "medical v1"))).StatusCode);
        Assert.Equal("medical v1", await (await admin.GetAsync("api/EmployeeDocuments/" + documentId)).Content.ReadAsStringAsync());
        // Replacing the file goes through ReuploadEmployeeDocFile and answers 200. The read after
        // it returns the new content, so the stored file is overwritten.
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsync($"api/EmployeeDocuments/ReuploadEmployeeDocFile/{documentId}", ApiFactory.FileForm(employeeId.ToString(), "medical v2"))).StatusCode);
        Assert.Equal("medical v2", await (await admin.GetAsync("api/EmployeeDocuments/" + documentId)).Content.ReadAsStringAsync());

        // Details are edited through a route of their own. GetDocument returns the record as JSON,
        // while the plain id route serves the file itself.
        Assert.Equal(HttpStatusCode.OK, (await admin.PutAsJsonAsync($"api/EmployeeDocuments/EditEmployeeDoc/{documentId}",
            new { employeeComplianceDocId = documentId, employeeId, employeeComplianceDocName = "Medical 2027", employeeComplianceDocDescription = "Renewed", employeeComplianceDocExpiryDate = DateTime.Today.AddYears(2) })).StatusCode);
        Assert.Equal("Medical 2027", (await ApiFactory.Json(await admin.GetAsync("api/EmployeeDocuments/GetDocument/" + documentId))).GetProperty("employeeComplianceDocName").GetString());
        var documents = await ApiFactory.Json(await admin.GetAsync("api/EmployeeDocuments/GetEmployeeDocuments/" + employeeId));
        // The stored file name follows {documentId}_{employeeId}_Compliance_Document.pdf. For
        // example, document 7 of employee 3 ends in /7_3_Compliance_Document.pdf.
        Assert.EndsWith($"/{documentId}_{employeeId}_Compliance_Document.pdf", Assert.Single(documents.EnumerateArray()).GetProperty("employeeComplianceDoc1").GetString());

        // After deletion, both reading the file and uploading a new one for that id answer 404.
        Assert.Equal(HttpStatusCode.Accepted, (await admin.DeleteAsync("api/EmployeeDocuments/" + documentId)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/EmployeeDocuments/" + documentId)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.PutAsync("api/EmployeeDocuments/uploadEmployeeDocFile/" + documentId, ApiFactory.FileForm(employeeId.ToString(), "x"))).StatusCode);
    }

    [Fact]
    public async Task ManageHealthAndSafetyTypes()
    {
        await _api.CrudAsync("api/HealthAndSafetyType", "api/HealthAndSafetyType", "hstypeId", "hsType", n => new { hsType = n }, "Induction", "Site induction");
        // Writing types needs a signed-in user: an anonymous POST gets 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _api.CreateClient().PostAsJsonAsync("api/HealthAndSafetyType", new { hsType = "Anonymous" })).StatusCode);
    }

    // Uploads a health and safety document of a new type; returns its id.
    private async Task<int> UploadHealthAndSafetyAsync(string name, string content)
    {
        var admin = await _api.AdminAsync();
        // Each call creates a type named after the document, so tests that pass different names
        // never share a type.
        var typeId = await _api.CreateAsync("api/HealthAndSafetyType", new { hsType = name + " type" }, "api/HealthAndSafetyType", "hsType", name + " type", "hstypeId");
        // The upload is a multipart form carrying the new type id, the content marked as
        // application/pdf, and the extra fields hsName and hsDesc.
        var response = await admin.PostAsync("api/HealthandSafety/UploadHS", ApiFactory.FileForm(typeId.ToString(), content, "application/pdf", ("hsName", name), ("hsDesc", name + " plan")));
        Assert.True(response.IsSuccessStatusCode);
        // A successful upload answers with the new document id as plain text.
        return int.Parse(await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ManageHealthAndSafetyDocuments()
    {
        var admin = await _api.AdminAsync();
        var id = await UploadHealthAndSafetyAsync("Fall plan", "fall protection");
        var anonymous = _api.CreateClient();
        // Uploading and deleting both need a token: an anonymous client gets 401 for each.
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.PostAsync("api/HealthandSafety/UploadHS", ApiFactory.FileForm("1", "x"))).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonymous.DeleteAsync("api/HealthandSafety/" + id)).StatusCode);
        // The id route and GetHSfile both return the raw file content, while GetHS returns the
        // details as JSON.
        Assert.Equal("fall protection", await (await admin.GetAsync("api/HealthandSafety/" + id)).Content.ReadAsStringAsync());
        Assert.Equal("fall protection", await (await admin.GetAsync("api/HealthandSafety/GetHSfile/" + id)).Content.ReadAsStringAsync());
        var details = await ApiFactory.Json(await admin.GetAsync("api/HealthandSafety/GetHS/" + id));
        Assert.Equal("Fall plan type", details.GetProperty("hstype").GetString());
        // The stored path ends in {hstypeId}_{id}.pdf. For example, type 4 and document 9 give
        // /4_9.pdf.
        Assert.EndsWith($"/{details.GetProperty("hstypeId").GetInt32()}_{id}.pdf", details.GetProperty("hsFile").GetString());
        Assert.Contains((await ApiFactory.Json(await admin.GetAsync("api/HealthandSafety"))).EnumerateArray(), h => h.GetProperty("name").GetString() == "Fall plan");

        // The edit sends only the details, no file. The unchanged hsFile in the reply shows that
        // editing keeps the stored file.
        var edited = await ApiFactory.Json(await admin.PutAsJsonAsync("api/HealthandSafety/" + id, new
        {
            name = "Fall plan v2", createdDate = DateTime.Today, healthAndSafetyDescription = "Revised", hstypeId = details.GetProperty("hstypeId").GetInt32()
        }));
        Assert.Equal("Fall plan v2", edited.GetProperty("name").GetString());
        Assert.Equal(details.GetProperty("hsFile").GetString(), edited.GetProperty("hsFile").GetString());
        // Deleting a health and safety document answers 200, unlike the 202 returned for employees
        // and users.
        Assert.Equal(HttpStatusCode.OK, (await admin.DeleteAsync("api/HealthandSafety/" + id)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/HealthandSafety/GetHS/" + id)).StatusCode);
    }

    [Fact]
    public async Task ManageEmployeesOnHealthAndSafetyDocument()
    {
        var admin = await _api.AdminAsync();
        var id = await UploadHealthAndSafetyAsync("Fire drill", "fire");
        var employeeId = await _api.CreateEmployeeAsync("Draftsperson", "Hope", "0717778888", "hope@staff.example");
        // Linking an employee to the document answers with the plain text Success.
        Assert.Equal("Success", await (await admin.PostAsJsonAsync("api/EmployeeHealthAndSafety", new { employeeId, healthAndSafetyId = id })).Content.ReadAsStringAsync());
        Assert.Contains((await ApiFactory.Json(await admin.GetAsync("api/EmployeeHealthAndSafety"))).EnumerateArray(), e => e.GetProperty("healthAndSafetyId").GetInt32() == id);
        // Read by health and safety document id, each entry gives the employee's full name as
        // employeeHSName, alongside the nested employee object.
        var onDocument = await ApiFactory.Json(await admin.GetAsync("api/EmployeeHealthAndSafety/" + id));
        var entry = Assert.Single(onDocument.EnumerateArray());
        Assert.Equal("Hope Tester", entry.GetProperty("employeeHSName").GetString());
        Assert.Equal(employeeId, entry.GetProperty("employee").GetProperty("employeeId").GetInt32());

        // DELETE by document id removes the document's employee links, leaving an empty list.
        Assert.Equal(HttpStatusCode.OK, (await admin.DeleteAsync("api/EmployeeHealthAndSafety/" + id)).StatusCode);
        Assert.Empty((await ApiFactory.Json(await admin.GetAsync("api/EmployeeHealthAndSafety/" + id))).EnumerateArray());
    }

    [Fact]
    public async Task ReportEmployeeDocumentExpiry()
    {
        var admin = await _api.AdminAsync();
        var employeeId = await _api.CreateEmployeeAsync("Draftsperson", "Xena", "0718889999", "xena@staff.example");
        // The expiry dates sit 3 days in the past, 10 days ahead and 90 days ahead of
        // DateTime.Now, so that each falls into a different report window.
        foreach (var (name, days) in new[] { ("Xena expired", -3), ("Xena soon", 10), ("Xena later", 90) })
        {
            await admin.PostAsJsonAsync($"api/EmployeeDocuments/uploadEmployeeDoc/{employeeId}", new
            {
                employeeId, employeeComplianceDocName = name, employeeComplianceDocDescription = "d", employeeComplianceDocExpiryDate = DateTime.Now.AddDays(days), employeeComplianceDoc1 = ""
            });
        }
        // Keeps only this test's employee, matched by full name. The document names are sorted so
        // that the comparison does not depend on the order the report returns.
        async Task<string[]> Report(string route) => (await ApiFactory.Json(await admin.GetAsync("api/Reporting/" + route))).EnumerateArray()
            .Where(d => d.GetProperty("employeeName").GetString() == "Xena Tester").Select(d => d.GetProperty("employeeComplianceDocName").GetString()).OrderBy(n => n).ToArray();
        // Expired holds only the past date. ExpiredInMonth holds the past date and the one 10 days
        // ahead, but not the one 90 days ahead. NotExpired holds both future dates.
        Assert.Equal(new[] { "Xena expired" }, await Report("GetEmployeeDocumentsExpired"));
        Assert.Equal(new[] { "Xena expired", "Xena soon" }, await Report("GetEmployeeDocumentsExpiredInMonth"));
        Assert.Equal(new[] { "Xena later", "Xena soon" }, await Report("GetEmployeeDocumentsNotExpired"));
    }
}
