using System.Text.Json;
using System.Text.Json.Nodes;
using Bunit;
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Windows;
using Qualara.Stubs.Gateway;
using Qualara.Stubs.SyncServer;

namespace Qualara.Stubs.PosHost.Tests;

/// <summary>The POS host as <c>dotnet run --project stubs/PosHost</c> starts it (Program.Main, on a thread of its own), with
/// the sync-server and Qualara-server stand-ins on loopback ports and the setup and device data in a temporary folder.</summary>
public sealed class PosHostTests : IAsyncLifetime
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(60);
    private readonly string _folder = Directory.CreateTempSubdirectory("pos-host-tests").FullName;
    private WebApplication _gateway = null!, _syncServer = null!;
    private Thread? _host;
    private string _sync = "";

    public async Task InitializeAsync()
    {
        _gateway = GatewayApp.Build(["--urls", "http://127.0.0.1:0", "--Gateway:Data", Path.Combine(AppContext.BaseDirectory, "gateway-data.json"),
            "--Gateway:RequestLog", Path.Combine(_folder, "gateway.jsonl"), "--Gateway:Clients", ""]);
        await _gateway.StartAsync();
        // The sample store, with its platform on this gateway.
        var store = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sample-store.json")),
            documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip })!;
        store["platform"]!["gatewayUrl"] = _gateway.Urls.Single() + "/";
        File.WriteAllText(Path.Combine(_folder, "store.json"), store.ToJsonString());
        _syncServer = SyncServerApp.Build(["--urls", "http://127.0.0.1:0", "--SyncServer:Data", Path.Combine(_folder, "store.json"), "--SyncServer:Outbox", ""]);
        await _syncServer.StartAsync();
        _sync = _syncServer.Urls.Single() + "/";
        // WindowsSetup keeps setup.json under the local application data folder.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_folder, "data"));
        Environment.SetEnvironmentVariable("POS_SYNC_SERVER", _sync);
    }

    public async Task DisposeAsync()
    {
        Program.Running?.Lifetime.StopApplication();
        _host?.Join(Wait);
        await _syncServer.DisposeAsync();
        await _gateway.DisposeAsync();
        foreach (var name in new[] { "XDG_DATA_HOME", "POS_SYNC_SERVER", "POS_OU", "POS_DATA" })
            Environment.SetEnvironmentVariable(name, null);
        SqliteConnection.ClearAllPools();
        Directory.Delete(_folder, recursive: true);
    }

    [Fact]
    public async Task Setup_page_sets_the_device_up_for_the_sample_store_and_the_register_starts()
    {
        var setup = await StartAsync();

        // The setup page as the browser gets it, with the setup's own services.
        await using var browser = new BunitContext();
        browser.JSInterop.Mode = JSRuntimeMode.Loose;
        browser.Services.AddFallbackServiceProvider(setup.Services);
        var page = browser.Render<HostRoot>();
        // The host says it runs on a computer (Texts.OnComputer), also to a page rendered on another thread.
        page.WaitForAssertion(() => Assert.Equal("Opsæt computeren", page.Find("h2").TextContent), Wait);
        page.WaitForAssertion(() => page.FindAll("button").Single(it => it.TextContent == "Find butikker").Click(), Wait);
        page.WaitForAssertion(() => page.Find(".setup-stores button").Click(), Wait);
        page.WaitForAssertion(() => page.Find("input[type=password]").Input("demo"), Wait);
        page.Find("input.pos-field").Input("demo");
        page.Find("button.pos-primary").Click();
        var register = await ShownAsync(setup);

        var saved = WindowsSetup.Load()!;
        Assert.Equal((_sync, 1, "Main"), (saved.SyncServer, saved.OrganizationalUnitId, saved.StoreName));
        var device = register.Services.GetRequiredService<PosDevice>();
        Assert.Equal(Path.Combine(saved.DataFolder, "outbox.db"), device.Options.OutboxPath);
        // The login made on the setup page is the register's.
        Assert.NotNull(await device.UserTokenAsync());
    }

    [Fact]
    public async Task Register_syncs_the_store_from_the_sync_server()
    {
        var register = await StartAsync(("POS_OU", "1"), ("POS_DATA", Path.Combine(_folder, "register")));
        var device = register.Services.GetRequiredService<PosDevice>();

        // The sync loop fetches the snapshot by itself.
        await UntilAsync(() => device.HasUsableSnapshot);

        var catalog = register.Services.GetRequiredService<SnapshotCatalog>();
        Assert.Equal("Kanelsnegl", catalog.FindByBarcode("5701234000035")?.Name);
        Assert.Equal(["Kasse 1"], catalog.LoadCashRegisters().Select(it => it.Name));
    }

    [Fact]
    public async Task Cash_sale_reaches_the_sync_server()
    {
        var (register, sale) = await OpenRegisterAsync();
        sale.Add(Product(register, "5701234000011"));
        sale.Add(Product(register, "5701234000035"));
        sale.AddPayment(PaymentKind.Cash, sale.AmountDue, "Kontant", "Cash");
        var sold = sale.Complete();

        var received = await ReceivedAsync(register, sold.Id);
        Assert.Equal((sold.Number, 65m), ((string?)received["number"], (decimal)received["total"]!));
        Assert.Equal([1, 3], received["lines"]!.AsArray().Select(it => (int)it!["productId"]!));
    }

    [Fact]
    public async Task Return_of_a_sold_item_reaches_the_sync_server()
    {
        var (register, sale) = await OpenRegisterAsync();
        var bun = Product(register, "5701234000035");
        sale.Add(bun);
        sale.AddPayment(PaymentKind.Cash, sale.AmountDue, "Kontant", "Cash");
        var sold = sale.Complete();

        sale.AddReturn(bun, 1, 30m, new ReturnSource(sold.Number, null));
        sale.AddPayment(PaymentKind.Cash, sale.AmountDue, "Kontant", "Cash");
        var returned = sale.Complete();

        var received = await ReceivedAsync(register, returned.Id);
        Assert.Equal(-30m, (decimal)received["total"]!);
        var line = received["lines"]![0]!;
        Assert.Equal((true, sold.Number), ((bool)line["isReturn"]!, (string?)line["returnOf"]!["SaleNumber"]));
    }

    /// <summary>Starts the host as its command line does, and waits for the first page it shows.</summary>
    private async Task<WebApplication> StartAsync(params (string Name, string Value)[] environment)
    {
        foreach (var (name, value) in environment)
            Environment.SetEnvironmentVariable(name, value);
        _host = new Thread(() => Program.Main(["--urls", "http://127.0.0.1:0"])) { IsBackground = true };
        _host.Start();
        return await ShownAsync(null);
    }

    /// <summary>The web app the host shows after <paramref name="before"/>, once started.</summary>
    private static async Task<WebApplication> ShownAsync(WebApplication? before)
    {
        WebApplication? app = null;
        await UntilAsync(() => (app = Program.Running) is not null && app != before);
        var started = new TaskCompletionSource();
        app!.Lifetime.ApplicationStarted.Register(() => started.TrySetResult());
        await started.Task.WaitAsync(Wait);
        return app;
    }

    /// <summary>The register with the store synced, paired and an operator signed in (as its pairing and operator
    /// dialogs leave it), and the sale of one browser tab.</summary>
    private async Task<(WebApplication Register, SaleSession Sale)> OpenRegisterAsync()
    {
        var register = await StartAsync(("POS_OU", "1"), ("POS_DATA", Path.Combine(_folder, "register")));
        var services = register.Services;
        var device = services.GetRequiredService<PosDevice>();
        await UntilAsync(() => device.HasUsableSnapshot);
        var catalog = services.GetRequiredService<SnapshotCatalog>();
        var till = catalog.LoadCashRegisters().Single();
        device.Identity.Pair(till, await services.GetRequiredService<DeviceRegistrationClient>().RegisterAsync(device.Identity.DeviceId, till.Id));
        device.Identity.SignIn(catalog.LoadOperators().Single(it => DeviceIdentity.IsPinCorrect(it, "1234")));
        return (register, services.CreateScope().ServiceProvider.GetRequiredService<SaleSession>());
    }

    private static CatalogProduct Product(WebApplication register, string barcode)
    {
        var catalog = register.Services.GetRequiredService<SnapshotCatalog>();
        return catalog.GetProduct(catalog.FindByBarcode(barcode)!.ProductId, null);
    }

    /// <summary>The sale's document as the sync server got it from the device's outbox (sent with a sync).</summary>
    private async Task<JsonNode> ReceivedAsync(WebApplication register, Guid saleId)
    {
        using var http = new HttpClient();
        JsonNode? received = null;
        await UntilAsync(() =>
        {
            register.Services.GetRequiredService<PosDevice>().Sync.SyncNowAsync().GetAwaiter().GetResult();
            var outbox = JsonNode.Parse(http.GetStringAsync(_sync + "api/stores/1/outbox").GetAwaiter().GetResult())!;
            received = outbox["sales"]!.AsArray().SingleOrDefault(it => Guid.Parse((string)it!["id"]!) == saleId)?["payload"];
            return received is not null;
        });
        return received!;
    }

    private static async Task UntilAsync(Func<bool> condition)
    {
        var deadline = DateTime.UtcNow + Wait;
        while (!condition())
        {
            if (DateTime.UtcNow > deadline) throw new TimeoutException();
            await Task.Delay(50);
        }
    }
}
