/*
 * Runs the register's session against a Gateway fake on a loopback port: logging in, keeping the
 * login in memory storage, refreshing tokens, turning gateway errors into MisaviaRefusedException,
 * and going offline. Each test builds a session with Gateway.Session, with or without a stored
 * login, then reads the gateway's Requests queue, in arrival order, to check paths, Authorization
 * headers and bodies. Any route not answered gets a 404 with an empty body, which the refusal test
 * relies on.
 */
using System.Text.Json;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;

public sealed class SessionTests : IDisposable
{
    private const string Login = "/api/security/authentication/login";
    private const string Refresh = "/api/security/authentication/loginWithRefreshToken";
    private const string CurrentUser = "/api/security/user/getCurrentUser";
    private readonly Gateway _gateway = new();

    /// <summary>
    /// With a triple-dollar raw string the JSON braces stand as written and only the triple-brace
    /// holes fill in code, token and delay.
    /// </summary>
    private static string LoginAnswer(int code, string token = "T1", int delay = 0) =>
        $$$"""{"resultCode":{{{code}}},"token":"{{{token}}}","expiresIn":"2099-01-01T00:00:00+00:00","loginAttemptDelayInSeconds":{{{delay}}},"refreshTokenInfo":{"tokenId":"r","token":"R1","expiresIn":"2099-02-01T00:00:00+00:00"},"userInfo":{"id":4,"displayName":"Anna"}}""";

    /// <summary>
    /// A login as it is stored after signing in at the running gateway, so tests can start logged
    /// in without calling the login route.
    /// </summary>
    private SaperaLogin Stored(string token, DateTimeOffset expires) =>
        new(_gateway.Url, "acme", 4, "Anna", token, expires, "R1", null, 7);

    [Fact]
    public async Task Logs_in_at_the_gateway_and_keeps_the_login_with_the_users_unit()
    {
        _gateway.Answer(Login, LoginAnswer((int)LoginResultCode.Success));
        _gateway.Answer(CurrentUser, """{"organizationalUnitId":7}""");
        var session = Gateway.Session(null, out var storage);

        // Null means success. The company has spaces and the address a trailing slash, yet the
        // kept login equals one with acme and the bare URL, so both are trimmed.
        Assert.Null(await session.LogInAsync(_gateway.Url + "/", " acme ", "anna", "secret"));

        Assert.Equal(new SaperaLogin(_gateway.Url, "acme", 4, "Anna", "T1", DateTimeOffset.Parse("2099-01-01T00:00:00+00:00"),
            "R1", DateTimeOffset.Parse("2099-02-01T00:00:00+00:00"), 7), session.Login);
        Assert.True(session.IsOnline);
        var requests = _gateway.Requests.ToArray();
        // The login goes without a token; the user lookup then sends the new token T1, and its
        // answer supplies the unit 7 in the kept login.
        Assert.Equal([(Login, null), (CurrentUser, "T1")], requests.Select(it => (it.Path, it.Authorization)));
        Assert.Contains("\"acme\"", requests[0].Body);
        // A second session over the same storage reads back an equal login, so the login is
        // written to storage, not only held by the session.
        Assert.Equal(session.Login, new SaperaSession(storage, TimeProvider.System, new UiStall(TimeProvider.System)).Login);
    }

    [Fact]
    public async Task A_login_the_gateway_does_not_grant_is_explained_and_not_kept()
    {
        var session = Gateway.Session(null, out _);
        var answer = LoginAnswer((int)LoginResultCode.OneTimePasswordRequired);
        _gateway.Answer(Login, () => answer);

        // The first answer asks for a one-time password; the retry with code 123 gets the same
        // answer and is reported as a code that does not match.
        Assert.Equal("Skriv engangskoden fra din godkendelsesapp.", await session.LogInAsync(_gateway.Url, "acme", "anna", "pw"));
        Assert.True(session.AsksForOneTimePassword);
        Assert.StartsWith("Engangskoden passer ikke", await session.LogInAsync(_gateway.Url, "acme", "anna", "pw", oneTimePassword: "123"));

        // A delay of 3661 seconds is written out as 1 hour 1 minute 1 second, and the one-time
        // password flag is cleared.
        answer = LoginAnswer((int)LoginResultCode.WaitBeforeNextAttempt, delay: 3661);
        Assert.Equal("For mange forsøg. Vent venligst 1 time 1 minut 1 sekund før næste forsøg.",
            await session.LogInAsync(_gateway.Url, "acme", "anna", "pw"));
        Assert.False(session.AsksForOneTimePassword);

        // A gateway outside the platforms is refused before anything is sent.
        Assert.Equal("Sapera Go må ikke logge på dette firma her.",
            await session.LogInAsync("https://prod1.pos-platform.example.attacker.example", "acme", "anna", "pw"));
        // Three requests: the two one-time password attempts and the one answered with a wait; the
        // refused address sent nothing.
        Assert.Equal(3, _gateway.Requests.Count);
        Assert.False(session.IsLoggedIn);
    }

    [Fact]
    public async Task A_user_lookup_refused_after_the_login_is_explained_and_the_login_not_kept()
    {
        _gateway.Answer(Login, LoginAnswer((int)LoginResultCode.Success));
        _gateway.Fail(CurrentUser, 2, "No access");
        var session = Gateway.Session(null, out var storage);

        Assert.StartsWith("Sapera afviste login", await session.LogInAsync(_gateway.Url, "acme", "anna", "secret"));
        Assert.False(session.IsLoggedIn);
        // Nothing is left in storage, so a failed lookup keeps no half-made login.
        Assert.Null(storage.Get(SaperaSession.LoginKey));
    }

    [Fact]
    public async Task A_token_about_to_expire_is_refreshed_before_the_call_and_the_new_one_is_sent()
    {
        _gateway.Answer(Refresh, """{"resultCode":1,"token":"T2","expiresIn":"2099-01-01T00:00:00+00:00"}""");
        _gateway.Answer(CurrentUser, """{"organizationalUnitId":7}""");
        // The token expires within a minute, close enough that CheckAsync refreshes it before
        // calling.
        var session = Gateway.Session(Stored("T1", DateTimeOffset.Now.AddMinutes(1)), out var storage);

        Assert.True(await session.CheckAsync());

        // The refresh goes without Authorization and carries R1 in its body; the user lookup right
        // after already sends T2.
        Assert.Equal([(Refresh, null), (CurrentUser, "T2")], _gateway.Requests.Select(it => (it.Path, it.Authorization)));
        Assert.Contains("\"R1\"", _gateway.Requests.First().Body);
        // The refreshed token is written back to storage.
        Assert.Equal("T2", JsonSerializer.Deserialize<SaperaLogin>(storage.Get(SaperaSession.LoginKey)!)!.Token);
    }

    [Fact]
    public async Task Refusals_from_the_gateway_become_MisaviaRefusedException()
    {
        var later = DateTimeOffset.Now.AddHours(1);
        Task<int> Call(SaperaSession session) => session.CallAsync(async clients =>
            (await clients.Resolve<IUserApiServiceAsyncClient>().GetCurrentUserAsync(new GetCurrentUserRequest())).UnwrapValue().OrganizationalUnitId);

        // With no stored login the call is refused as well.
        await Assert.ThrowsAsync<MisaviaRefusedException>(() => Call(Gateway.Session(null, out _)));

        // No such route: the gateway's non-JSON answer is made readable.
        var session = Gateway.Session(Stored("T1", later), out var storage);
        var missing = await Assert.ThrowsAsync<MisaviaRefusedException>(() => Call(session));
        // The 404 message names the path and the status.
        Assert.Contains($"{CurrentUser} (404)", missing.Message);

        _gateway.Fail(CurrentUser, 2, "No access");
        // Error code 2 is reported as access denied and leaves the login in place.
        Assert.True((await Assert.ThrowsAsync<MisaviaRefusedException>(() => Call(session))).IsAccessDenied);
        Assert.True(session.IsLoggedIn);

        // An expired login logs the register out.
        _gateway.Fail(CurrentUser, 3, "Log in");
        // Error code 3 logs the session out and clears the stored login.
        await Assert.ThrowsAsync<MisaviaRefusedException>(() => Call(session));
        Assert.False(session.IsLoggedIn);
        Assert.Null(storage.Get(SaperaSession.LoginKey));
    }

    [Fact]
    public async Task An_unreachable_gateway_makes_the_register_offline()
    {
        // A free port with nothing listening, so every call to it fails to connect.
        var dead = $"http://127.0.0.1:{Gateway.FreePort()}";
        var session = Gateway.Session(new SaperaLogin(dead, "acme", 4, "Anna", "T1", DateTimeOffset.Now.AddMinutes(1), "R1", null, 7), out _);
        _gateway.Answer(CurrentUser, """{"organizationalUnitId":7}""");

        Assert.False(await session.CheckAsync());
        Assert.False(session.IsOnline);
        Assert.NotNull(session.LastError);
        // The token is due for refresh, but offline it is still handed out until it expires.
        Assert.Equal("T1", await session.CurrentTokenAsync());

        // A second session on the running gateway with a token valid for an hour, so its check
        // needs no refresh.
        var live = Gateway.Session(Stored("T1", DateTimeOffset.Now.AddHours(1)), out _);
        Assert.True(await live.CheckAsync());
        await live.SetSimulateOfflineAsync(true);
        // Simulated offline makes CallAsync throw OfflineException, and CurrentTokenAsync then
        // gives null.
        await Assert.ThrowsAsync<OfflineException>(() => live.CallAsync(_ => Task.FromResult(1)));
        Assert.False(live.IsOnline);
        Assert.Null(await live.CurrentTokenAsync());
        // Only the live session's check reached this gateway; the dead session's calls went to the
        // other port.
        Assert.Single(_gateway.Requests);
    }

    [Fact]
    public async Task Sellable_stores_are_the_accessible_units_where_the_user_may_sell()
    {
        _gateway.Answer("/api/security/organizationalUnit/getAccessibleOrganizationalUnits",
            """[{"id":-1},{"id":3},{"id":5,"isArchived":true},{"id":6}]""");
        _gateway.Answer("/api/security/permission/areAllowed", """[{"permissionValues":[1]},{"permissionValues":[2]}]""");
        // Clients built straight on the gateway URL, without a session.
        using var clients = JalbeZas.Build(_gateway.Url);

        // Archived unit 5 is dropped; with includeRoot the answer's -1 is kept as well, and
        // without it the units are 3 and 6.
        Assert.Equal([-1, 3, 6], (await SellableStores.AccessibleAsync(clients, includeRoot: true)).Select(it => it.Id));
        var units = await SellableStores.AccessibleAsync(clients);
        // The permission answer has one entry for each of units 3 and 6, and only 3 comes back as
        // sellable.
        Assert.Equal([3], (await SellableStores.SellableAsync(clients, 4, units)).Select(it => it.Id));
        // The last request, the permission check, names the sale-creation permission in its body.
        Assert.Contains("pos.screen.create.new.sale", _gateway.Requests.Last().Body);
    }

    [Fact]
    public void A_timeout_counts_only_without_a_connection_failure()
    {
        // A cancellation inside a non-HTTP exception counts as a timeout; inside
        // HttpRequestException it does not.
        Assert.True(SaperaSession.IsTimeout(new InvalidOperationException("x", new TaskCanceledException())));
        Assert.False(SaperaSession.IsTimeout(new HttpRequestException("x", new TaskCanceledException())));
        // A delay of zero is written as et øjeblik rather than as a count of seconds.
        Assert.Equal("et øjeblik", SaperaSession.Delay(0));
    }

    /// <summary>
    /// Closing the listener ends the fake gateway and frees its port.
    /// </summary>
    public void Dispose() => _gateway.Dispose();
}
