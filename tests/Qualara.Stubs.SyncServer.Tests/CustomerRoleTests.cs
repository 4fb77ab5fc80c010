using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Stubs.Gateway;

namespace Qualara.Stubs.SyncServer.Tests;

/// <summary>A customer made at the register, sent through the sync server stand-in to the Qualara server stand-in (its
/// data file's platform) as the register's outbox sends it.</summary>
public sealed class CustomerRoleTests : IAsyncLifetime
{
    private readonly string _folder = Directory.CreateTempSubdirectory("sync-customers").FullName;
    private WebApplication _gateway = null!, _server = null!;
    private readonly HttpClient _http = new();

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:Data", Path.Combine(AppContext.BaseDirectory, "gateway-data.json"),
            "--Gateway:RequestLog", "", "--Gateway:Clients", "", "--Logging:LogLevel:Default", "Warning"]);
        await _gateway.StartAsync();
        var store = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-store.json")), documentOptions: new() { CommentHandling = JsonCommentHandling.Skip })!;
        store["platform"]!["gatewayUrl"] = _gateway.Urls.Single() + "/";
        File.WriteAllText(Path.Combine(_folder, "store.json"), store.ToJsonString());
        _server = SyncServerApp.Build(["--urls", "http://127.0.0.1:0", "--SyncServer:Data", Path.Combine(_folder, "store.json"), "--SyncServer:Outbox", ""]);
        await _server.StartAsync();
        _http.BaseAddress = new Uri(_server.Urls.Single() + "/");
    }

    public async Task DisposeAsync()
    {
        _http.Dispose();
        await _server.DisposeAsync();
        await _gateway.DisposeAsync();
        SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
    }

    [Fact]
    public async Task A_firm_made_at_the_register_has_the_roles_of_a_firm_on_the_server()
    {
        var outbox = new Outbox(Path.Combine(_folder, "outbox.db"), TimeProvider.System, new UiStall(TimeProvider.System));
        outbox.AddCustomer(new CustomerInfo { LocalId = Guid.NewGuid(), Name = "Berg Cykler ApS", Kind = CustomerKinds.Organization });
        var sync = new SyncClient(_http, 1, Path.Combine(_folder, "snapshot.db"), outbox, new ChangeApplier(), TimeProvider.System);
        await sync.UploadOutboxAsync(CancellationToken.None);
        await sync.LinkCustomersAsync(CancellationToken.None);

        var actor = (await (await _http.PostAsJsonAsync(_gateway.Urls.Single() + "/api/actors/actor/getActor", new { id = outbox.LoadLocalCustomers().Single().SaperaId }))
            .Content.ReadFromJsonAsync<JsonObject>())!["errorOrValue"]!["value"]!["value"]!;
        Assert.Equal(["Customer", "CustomerOrganization"], actor["roles"]!.AsArray().Select(it => (string?)it!["role"]!["systemName"]));
    }
}
