/*
 * Tests the flows that send texts, WhatsApp messages and e-mails. Each test triggers an endpoint,
 * then searches ApiFactory's Twilio and SMTP logs with regular expressions for the expected
 * recipient and text. The password reset test chains its calls in order: send a code, read the
 * code from the log, verify it, then use the returned token to change the password. The other
 * tests seed an employee in a role and check that the role's holder was notified about a project.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// These jobs reach the Twilio and SMTP stand-ins; the tests read what those printed.
[Collection("api")]
public class MessagingTests
{
    private readonly ApiFactory _api;
    public MessagingTests(ApiFactory api) => _api = api;

    [Fact]
    public async Task ResetForgottenPassword()
    {
        // The local number 0831112222 is expected in the log as +27831112222, with the leading 0
        // replaced by +27.
        var (_, userId) = await _api.CreateUserAsync("Draftsperson", "forgetful", "Old@Pass1", "0831112222");
        var client = _api.CreateClient();
        var sent = await ApiFactory.Json(await client.PostAsync("api/ResetPassword/sendCode/forgetful@staff.example", null));
        Assert.Equal(userId, sent.GetProperty("userId").GetInt32());
        // The log accumulates across tests, so RightToLeft makes the match pick the most recent
        // code sent to this number.
        var code = Regex.Match(ApiFactory.Log(ApiFactory.TwilioLog), @"VERIFICATION to=\+27831112222 channel=sms code=(\d{6})", RegexOptions.RightToLeft).Groups[1].Value;
        Assert.NotEmpty(code);

        // The wrong code is built so that it can never equal the real one: 111111 is used when the
        // real code is 000000. The refusal comes back as 405 nested inside the JSON body.
        var wrong = await ApiFactory.Json(await client.PostAsJsonAsync("api/ResetPassword/verifyCode", new { id = userId, code = code == "000000" ? "111111" : "000000" }));
        Assert.Equal(405, wrong.GetProperty("statusCode").GetProperty("statusCode").GetInt32());
        var right = await ApiFactory.Json(await client.PostAsJsonAsync("api/ResetPassword/verifyCode", new { id = userId, code }));
        Assert.Equal(userId, right.GetProperty("userId").GetInt32());

        // The update needs the token that the verified code gave, and only for that user.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.PutAsJsonAsync("api/ResetPassword/updatePassword", new { userID = userId, newPassword = "Bad@Pass3" })).StatusCode);
        var verified = _api.As(right.GetProperty("usrToken").GetString());
        // An id other than the verified user's is refused with 403, even though the token is
        // valid.
        Assert.Equal(HttpStatusCode.Forbidden, (await verified.PutAsJsonAsync("api/ResetPassword/updatePassword", new { userID = 1, newPassword = "Bad@Pass3" })).StatusCode);
        await ApiFactory.Json(await verified.PutAsJsonAsync("api/ResetPassword/updatePassword", new { userID = userId, newPassword = "New@Pass2" }));
        // Logging in with the new password proves the update was stored.
        Assert.NotEmpty(await _api.TokenAsync("forgetful", "New@Pass2"));
    }

    [Fact]
    public async Task ResetPasswordForUnknownEmailFails()
    {
        var response = await _api.CreateClient().PostAsync("api/ResetPassword/sendCode/nobody@nowhere.example", null);
        // An e-mail address with no matching user makes the endpoint fail with 500.
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
    }

    [Fact]
    public async Task NotifyManagersOfSiteSurvey()
    {
        await _api.CreateEmployeeAsync("Financial Officer", "Fiona", "0842223333", "fiona@staff.example");
        var projectId = await _api.CreateProjectAsync("Survey Peak", with: p => p.GpsCoordinates = "-26.1, 28.0");
        var response = await (await _api.AdminAsync()).GetAsync("api/Project/SendNotification/" + projectId);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // The WhatsApp message to the Financial Officer must include the project name and its GPS
        // coordinates.
        Assert.Matches(@"MESSAGE to=whatsapp:\+27842223333 from=whatsapp:\+14155238886 body=.*Survey Peak.*-26\.1, 28\.0", ApiFactory.Log(ApiFactory.TwilioLog));
        var mail = ApiFactory.Log(ApiFactory.SmtpLog);
        Assert.Contains("To: Fiona Tester <fiona@staff.example>", mail);
        Assert.Contains("Subject: Tecnical Site Survey Submitted forSurvey Peak--", mail);
    }

    [Fact]
    public async Task RequestSiteVisit()
    {
        await _api.CreateEmployeeAsync("Quality Control Officer", "Quentin", "0853334444", "quentin@staff.example");
        var projectId = await _api.CreateProjectAsync("Visit Cove");
        // Only the Quality Control Officer created here is checked; the expected text names the
        // project between double dashes.
        Assert.Equal(HttpStatusCode.OK, (await (await _api.AdminAsync()).GetAsync("api/SiteVisit/" + projectId)).StatusCode);
        Assert.Matches(@"MESSAGE to=whatsapp:\+27853334444 .*Site visit and inspection must take place for construction project --Visit Cove--", ApiFactory.Log(ApiFactory.TwilioLog));
        Assert.Contains("Subject: Site Visit Request for --Visit Cove--", ApiFactory.Log(ApiFactory.SmtpLog));
    }

    [Fact]
    public async Task UploadAndReUploadRadioFrequencyReport()
    {
        await _api.CreateEmployeeAsync("Quality Control Officer", "Rita", "0864445555", "rita@staff.example");
        var projectId = await _api.CreateProjectAsync("Radio Bay");
        var otherId = await _api.CreateProjectAsync("Radio Cove");
        var admin = await _api.AdminAsync();
        // The first project is uploaded, another project is uploaded, and then the first project
        // is re-uploaded. Reading a report back after each step shows that the re-upload replaced
        // the first text.
        foreach (var (route, id, text) in new[] { ("UploadRF", projectId, "first report"), ("UploadRF", otherId, "other report"), ("ReUploadRadioF", projectId, "second report") })
        {
            await ApiFactory.Json(await admin.PostAsync("api/RadioFrequency/" + route, ApiFactory.FileForm(id.ToString(), text)));
            Assert.Equal(text, await (await admin.GetAsync("api/RadioFrequency/" + id)).Content.ReadAsStringAsync());
        }
        var reports = await ApiFactory.Json(await admin.GetAsync("api/RadioFrequency"));
        Assert.Contains(reports.EnumerateArray(), r => r.GetProperty("projectId").GetInt32() == projectId);
        // A stored report's name is built from its project id and its report id, for example
        // "7_3.pdf" for project 7 and report 3.
        Assert.Contains(reports.EnumerateArray(), r => r.GetProperty("name").GetString() == $"{otherId}_{r.GetProperty("radioFrequencyReportId").GetInt32()}.pdf");
        Assert.Matches(@"MESSAGE to=whatsapp:\+27864445555 .*The Radio Frequency Report for Radio Bay has been Uplaoded", ApiFactory.Log(ApiFactory.TwilioLog));
        Assert.Contains("To: Rita Tester <rita@staff.example>", ApiFactory.Log(ApiFactory.SmtpLog));
    }
}
