/*
 * Smoke tests over the shared ApiFactory: admin sign-in and the user list, refusal of a wrong
 * password, and creating a project then reading it back.
 */
using System.Net;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Xunit;

[Collection("api")]
public class BuildTests
{
    private readonly ApiFactory _api;
    public BuildTests(ApiFactory api) => _api = api;

    [Fact]
    public async Task SignInThenListUsers()
    {
        var users = await ApiFactory.Json(await (await _api.AdminAsync()).GetAsync("api/User"));
        Assert.Contains(users.EnumerateArray(), u => u.GetProperty("username").GetString() == "admin");
    }

    [Fact]
    public async Task SignInWithWrongPasswordIsRefused()
    {
        var response = await _api.CreateClient().PostAsJsonAsync("api/User/Login", new { username = "admin", userPassword = "wrong" });
        // This posts by hand because TokenAsync would throw on the refusal; a wrong password must
        // give 401.
        Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
    }

    [Fact]
    public async Task CreateProjectThenGetIt()
    {
        var id = await _api.CreateProjectAsync("Hilltop Mast");
        // The read uses a client with no token, so the test requires project reads to need no
        // sign-in.
        var project = await ApiFactory.Json(await _api.CreateClient().GetAsync("api/Project/" + id));
        Assert.Equal("Hilltop Mast", project.GetProperty("projectName").GetString());
        Assert.Equal("-25.74, 28.19", project.GetProperty("gpsCoordinates").GetString());
    }
}
