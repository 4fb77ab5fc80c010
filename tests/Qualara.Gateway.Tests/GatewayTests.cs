/*
 * Exercises the gateway through the Security service clients, resolved from a container whose web
 * client base address is the gateway's loopback URL. Setup starts the gateway with a per-instance
 * temp request log. It then registers the Core contract components and the Security client module,
 * followed by the web client configuration and an empty key-value configuration. Calls that need a
 * user run inside a TokenContext scope opened with a login token. The exchange-label test posts
 * raw JSON instead.
 */
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Contract.WebClient;
using Qualara.Security.Web.ServiceClients;
using Qualara.Stubs.Gateway;

namespace Qualara.Gateway.Tests;

/// <summary>The gateway stand-in on a loopback port, with the data file it ships with (user "demo", password "demo"), and the
/// Security service clients pointed at it as the POS and the SyncTool build them.</summary>
public sealed class GatewayTests : IAsyncLifetime
{
    /// <summary>
    /// A new GUID per test class instance gives each run its own log path, which DisposeAsync
    /// deletes after the gateway is disposed.
    /// </summary>
    private readonly string _log = Path.Combine(Path.GetTempPath(), $"gateway-{Guid.NewGuid():N}.jsonl");
    private WebApplication _gateway = null!;
    private IAppContainer _clients = null!;

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:RequestLog", _log, "--Gateway:Clients", ""]);
        await _gateway.StartAsync();
        var builder = new AppContainerBuilder();
        new Qualara.Core.Contract.ModuleInit().RegisterComponents(builder);
        // The module type is found by its full name and created with nonPublic: true, so a
        // non-public constructor still works. throwOnError makes a missing type fail setup instead
        // of returning null.
        var moduleInit = typeof(LoginCommand).Assembly.GetType("Qualara.Security.Web.ServiceClients.ModuleInit", throwOnError: true)!;
        ((IModuleRegistrar)Activator.CreateInstance(moduleInit, nonPublic: true)!).RegisterComponents(builder);
        builder.RegisterInstance(new WebClientConfiguration { BaseAddress = _gateway.Urls.Single() });
        builder.RegisterInstance<IKeyValueConfiguration>(new NoKeys());
        _clients = builder.Build();
    }

    public async Task DisposeAsync()
    {
        await _gateway.DisposeAsync();
        File.Delete(_log);
    }

    [Fact]
    public async Task Logs_in_through_the_security_client_and_refuses_a_wrong_password()
    {
        var authentication = _clients.Resolve<IAuthenticationApiServiceAsyncClient>();
        var users = _clients.Resolve<IUserApiServiceAsyncClient>();

        var refused = (await authentication.LoginAsync(Login("demo", "wrong"))).UnwrapValue();
        // A wrong password comes back as a result code with no token, not as an exception from
        // UnwrapValue.
        Assert.Equal((LoginResultCode.InvalidCredentials, null), (refused.ResultCode, refused.Token));

        var login = (await authentication.LoginAsync(Login("demo", "demo"))).UnwrapValue();
        Assert.Equal(LoginResultCode.Success, login.ResultCode);
        // The token applies only inside this using scope; the same call made after the scope ends
        // is expected to throw AuthenticationRequiredException.
        using (TokenContext.BeginScope(login.Token))
            Assert.Equal("demo", (await users.GetCurrentUserAsync(new GetCurrentUserRequest())).UnwrapValue().User.Name);
        await Assert.ThrowsAsync<AuthenticationRequiredException>(async () =>
            (await users.GetCurrentUserAsync(new GetCurrentUserRequest())).UnwrapValue());

        // The SyncTool's way: the blocking client, with the refresh token.
        var refreshed = _clients.Resolve<IAuthenticationApiServiceClient>().LoginWithRefreshToken(new LoginWithRefreshTokenCommand
        {
            TenantDomainName = "demo", RefreshToken = login.RefreshTokenInfo.Token, IssueRefreshToken = true,
        }).UnwrapValue();
        Assert.Equal(RefreshTokenLoginResultCode.Success, refreshed.ResultCode);
        Assert.NotEqual(login.Token, refreshed.Token);
    }

    [Fact]
    public async Task Karin_may_not_approve_purchase_orders_and_demo_may()
    {
        var login = (await _clients.Resolve<IAuthenticationApiServiceAsyncClient>().LoginAsync(Login("karin", "karin"))).UnwrapValue();
        // The answer's first entry is read, and its PermissionValues follow the order of
        // PermissionTypeSystemNames: purchase order approval first, new sale second.
        async Task<PermissionValue[]> AllowedAsync(int user) => (await _clients.Resolve<IPermissionApiServiceAsyncClient>().AreAllowedAsync(new AreAllowedRequest
        {
            EntitiesWithUnits = [new EntityReferenceWithUnit { OrganizationalUnitId = 1, EntityReference = new EntityReference { ExternalId = 1, TypeSystemName = "financial.general" } }],
            PermissionTypeSystemNames = ["financial.purchase.order.approve", "pos.screen.create.new.sale"], TrusteeId = user.ToOptional(),
        })).UnwrapValue()[0].PermissionValues.ToArray();

        // Both queries run under karin's token, while TrusteeId selects whose permissions are
        // asked for. Trustee 2 is expected to be denied approval, and trustee 1 to be allowed
        // both.
        using (TokenContext.BeginScope(login.Token))
        {
            Assert.Equal([PermissionValue.Deny, PermissionValue.Allow], await AllowedAsync(2));
            Assert.Equal([PermissionValue.Allow, PermissionValue.Allow], await AllowedAsync(1));
        }
    }

    [Fact]
    public async Task A_preprinted_exchange_label_filled_is_activated_on_the_date_sent()
    {
        // The trailing slash keeps relative names such as generateExchangeLabels appended to the
        // exchangeLabel path; without it, URI resolution would replace the last segment.
        using var http = new HttpClient { BaseAddress = new Uri(_gateway.Urls.Single() + "/api/pos/exchangeLabel/") };
        await http.PostAsync("generateExchangeLabels", JsonContent.Create(new { models = new[] { new { quantity = 1, kind = 2 } } }));
        // The test takes label id 1 to be the one just generated, and the date is sent inside a
        // value wrapper with a +01:00 offset.
        await http.PostAsync("fillExchangeLabel", JsonContent.Create(new { exchangeLabelId = 1, activationDate = new { value = "2026-12-15T00:00:00+01:00" } }));

        // A GetResult where the PointOfSale clients' shapes are loaded, else the kept label.
        var model = JsonNode.Parse(await (await http.PostAsync("getExchangeLabelModel", JsonContent.Create(new { id = 1 }))).Content.ReadAsStringAsync());
        // DateTimeOffset equality compares instants, so the same moment read back with a different
        // offset also passes.
        Assert.Equal(new DateTimeOffset(2026, 12, 15, 0, 0, 0, TimeSpan.FromHours(1)), (DateTimeOffset?)(model?["errorOrValue"]?["value"]?["value"] ?? model?["errorOrValue"]?["value"])?["exchangeLabel"]?["activationDate"]);
    }

    private static LoginCommand Login(string user, string password) =>
        new() { TenantDomainName = "demo", UserNameOrEMail = user, Password = password };

    private sealed class NoKeys : IKeyValueConfiguration
    {
        public IReadOnlyDictionary<string, string> Dictionary { get; } = new Dictionary<string, string>();
    }
}
