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
