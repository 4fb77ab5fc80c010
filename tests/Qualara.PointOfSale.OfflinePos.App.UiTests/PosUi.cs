using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Tests;
using Qualara.Stubs.SyncServer;

// Each test starts a sync server and a device; run in parallel on a busy machine they outlast bunit's waits.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Qualara.PointOfSale.OfflinePos.App.UiTests;

/// <summary>A bunit context with the device's services as the Windows shell's Main registers them (PosDevice.Register), synced with
/// the sync-server stand-in on loopback and paired with its register; JS modules answer in loose mode.</summary>
public abstract class PosUi : BunitContext, IAsyncLifetime
{
    private readonly string _folder = Directory.CreateTempSubdirectory("pos-ui-tests").FullName;
    protected readonly Gateway Gateway = new();
    private WebApplication _server = null!;
    private HttpClient _http = null!;
    protected PosDevice Device = null!;

    public async Task InitializeAsync()
    {
        File.Copy(Path.Combine(AppContext.BaseDirectory, "sample-store.json"), Path.Combine(_folder, "store.json"));
        _server = SyncServerApp.Build(["--urls", "http://127.0.0.1:0", "--SyncServer:Data", Path.Combine(_folder, "store.json"), "--SyncServer:Outbox", ""]);
        await _server.StartAsync();
        var options = new PosDeviceOptions(Path.Combine(_folder, "snapshot_1.db"), Path.Combine(_folder, "outbox.db"), 1,
            SyncServerAddress.For(_server.Urls.Single(), "demo", "Lokal")!.ToString(), "Butik")
        {
            DeviceName = "Kasse-PC",
            Installation = InstallationPlatform.Windows,
            CompactByDefault = true,
        };
        new CacheSessionStorage(new LocalCache(Path.Combine(_folder, "online.db"), TimeProvider.System, new UiStall(TimeProvider.System)))
            .Set(SaperaSession.LoginKey, System.Text.Json.JsonSerializer.Serialize(new SaperaLogin(Gateway.Url, "demo", 1, "demo", "T1", null, null, null, 1)));
        var endpoint = new SyncEndpoint(new Uri(options.SyncServer!), "store-key");
        _http = new HttpClient(new SyncEndpointHandler(endpoint) { InnerHandler = new HttpClientHandler() }) { BaseAddress = SyncEndpoint.Placeholder };
        Device = new PosDevice(options, _http, TimeProvider.System, new UiStall(TimeProvider.System));
        endpoint.UserToken = Device.UserTokenAsync;
        Services.AddLogging();
        Services.AddSingleton<IPdfPrinter>(new FolderPdfPrinter(Path.Combine(_folder, "pdf"), TimeProvider.System));
        Device.Register(Services);
        JSInterop.Mode = JSRuntimeMode.Loose;
        // The screen searches on the thread pool and calls the gateway; a busy test run needs more than bunit's second.
        DefaultWaitTimeout = TimeSpan.FromSeconds(30);
        var texts = Services.GetRequiredService<Texts>();
        _ = (texts.Language, texts.CustomerLanguage);
        await Device.Sync.SyncNowAsync();
        var catalog = Services.GetRequiredService<SnapshotCatalog>();
        var register = catalog.LoadCashRegisters().Single();
        Device.Identity.SignIn(catalog.LoadOperators().Single());
        Device.Identity.Pair(register, await Services.GetRequiredService<DeviceRegistrationClient>().RegisterAsync(Device.Identity.DeviceId, register.Id));
    }

    /// <summary>Clicks the first <paramref name="selector"/> whose text starts with <paramref name="text"/>; the screen
    /// re-renders on its own (sync state, home tiles), so a click on a just-replaced element is tried again.</summary>
    protected static void Click<T>(IRenderedComponent<T> screen, string selector, string text = "") where T : IComponent =>
        screen.WaitForAssertion(() => screen.FindAll(selector).First(it => it.TextContent.Trim().StartsWith(text)).Click());

    public new async Task DisposeAsync()
    {
        await base.DisposeAsync();
        Device.Dispose();
        _http.Dispose();
        await _server.DisposeAsync();
        Gateway.Dispose();
        SqliteConnection.ClearAllPools();
        // The screen's last writes (online.db) may still be closing.
        try { Directory.Delete(_folder, recursive: true); } catch (IOException) { }
    }
}
