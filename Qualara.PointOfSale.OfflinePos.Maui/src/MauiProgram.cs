using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Payments;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Sync;
using Qualara.PointOfSale.OfflinePos.App.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Qualara.PointOfSale.OfflinePos.Mobile;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;

namespace Qualara.PointOfSale.OfflinePos.Maui;

public static class MauiProgram
{
    /// <summary>The production sync server. A register can point elsewhere.</summary>
    public const string DefaultSyncServer = "https://pos-server.example/";

    private const string SyncServerKey = "sync_server";

    // The access key the sync endpoint is given.
    private const string SyncAccessKey = "sync_key";

    private const string StoreOuKey = "store_ou";
    private const string StoreNameKey = "store_name";

    // Which folder under pos a register reads and writes, so two registers do not share
    // one database.
    private const string DataFolderKey = "data_folder";

    private const string AppKey = "app";

    /// <summary>
    /// False until the setup screen has been completed once.
    /// </summary>
    public static bool IsSetUp => Preferences.ContainsKey(AppKey);

    /// <summary>
    /// Anything other than "mobile", including an unset key, runs the workstation register.
    /// </summary>
    public static bool IsMobile => Preferences.Get(AppKey, "pos") == "mobile";

    /// <summary>
    /// The address the sync talks to.
    /// </summary>
    public static string SyncServerAddress =>
        Preferences.Get(SyncServerKey, DefaultSyncServer);

    /// <summary>
    /// The access key for the sync server; null where none was given.
    /// </summary>
    public static string? SyncServerAccessKey => Preferences.Get(SyncAccessKey, null);

    /// <summary>
    /// The organisational unit this register serves. Unset until setup has told it.
    /// </summary>
    public static int? StoreOrganizationalUnitId =>
        Preferences.ContainsKey(StoreOuKey) ? Preferences.Get(StoreOuKey, 0) : (int?)null;

    public static MauiApp CreateMauiApp()
    {
        // Set before any service or thread is made, so every later thread picks up these defaults.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("da-DK");
        System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

        Texts.OnComputer = OperatingSystem.IsMacCatalyst();

        // The stall watch reaches the UI thread through MainThread.
        var stall = new UiStall(TimeProvider.System);

        // Started before the builder, so stalls during start-up are watched as well.
        stall.Start(action => MainThread.BeginInvokeOnMainThread(action));

        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();
        builder.Services.AddMauiBlazorWebView();
        builder.Services.AddSingleton(stall);
        builder.Services.AddSingleton(TimeProvider.System);
        builder.Services.AddSingleton<Qualara.PointOfSale.OfflinePos.Shared.Components.UiErrors>();

        // Until it is set up, the shell runs only the setup screen: its texts keep no choice,
        // and nothing is synced.
        if (!IsSetUp)
        {
            // Returned before the data folder, HTTP client and sync are made, so nothing touches
            // the network or disk until setup is done.
            builder.Services.AddSingleton<Texts>(new Texts(() => null, _ => { }, null, null).Use());

            if (VelopackMacUpdater.IsInstalled)
            {
                builder.Services.AddSingleton<Qualara.PointOfSale.OfflinePos.App.Updates.IAppUpdater, VelopackMacUpdater>();
            }

            return builder.Build();
        }

        // Registered for both the workstation and the mobile build, since both can send the
        // register back to setup.
        builder.Services.AddSingleton<IDeviceSetupShell, MauiDeviceSetupShell>();

        if (IsMobile)
        {
            return BuildMobile(builder);
        }

        // Preferences already decide which store a register serves, so they decide where it
        // keeps its database too.
        var dataFolder = Preferences.Get(DataFolderKey, null) is { } chosen
            ? RegisterFolder(chosen)
            : Path.Combine(FileSystem.AppDataDirectory, "pos");

        // Creating a folder that already exists does nothing, so this is run on every start.
        Directory.CreateDirectory(dataFolder);

        // Used when the store unit was never saved; BuildMobile falls back to the same value so
        // both read the same snapshot file.
        var ou = Preferences.Get(StoreOuKey, 22);

        var server = new SyncEndpoint(new Uri(SyncServerAddress), SyncServerAccessKey);

        // The handler reads the address and key at the moment of each request.
        var tokenHandler = new SyncEndpointHandler(server)
        {
            InnerHandler = new HttpClientHandler(),
        };

        var http = new HttpClient(tokenHandler)
        {
            BaseAddress = SyncEndpoint.Placeholder,

            // A ceiling for the large catalogue downloads, not an expected duration.
            Timeout = TimeSpan.FromMinutes(5),
        };

        var device = new PosDevice(new PosDeviceOptions(
                Path.Combine(dataFolder, $"snapshot_{ou}.db"),
                Path.Combine(dataFolder, "outbox.db"),
                ou,
                server.Current.ToString(),
                Preferences.Get(StoreNameKey, "Sapera Go"))
            {
                DeviceName = Microsoft.Maui.Devices.DeviceInfo.Current.Name,

                // The register reports which platform it is installed on.
                Installation = OperatingSystem.IsMacCatalyst()
                    ? InstallationPlatform.Macos
                    : InstallationPlatform.iOS,

                KeyProtection = new KeychainKeyProtection(),
            },
            http,
            TimeProvider.System,
            stall);

        // Set after the device exists, because the token comes from the device and the endpoint
        // was made before it.
        server.UserToken = device.UserTokenAsync;

        // Hooked up before the background loops start, so their unhandled exceptions are recorded.
        device.CrashLog.WatchUnhandled();

        // .NET's own logging goes to the crash log, rather than to a console the shell does
        // not have.
        builder.Services.AddSingleton<ILoggerProvider, CrashLogLoggerProvider>();

        builder.Services.AddSingleton(http);
        builder.Services.AddSingleton(server);

        // The register's menu reads and writes the shell's settings through this.
        builder.Services.AddSingleton<IShellSettings>(new MauiShellSettings(server));

        if (VelopackMacUpdater.IsInstalled)
        {
            builder.Services.AddSingleton<Qualara.PointOfSale.OfflinePos.App.Updates.IAppUpdater, VelopackMacUpdater>();
        }
        else
        {
            builder.Services.AddSingleton<Qualara.PointOfSale.OfflinePos.App.Updates.IAppUpdater, AppStoreUpdater>();
        }

        device.Register(builder.Services);

        builder.Services.AddSingleton<IDeviceSecrets, MauiDeviceSecrets>();
        builder.Services.AddSingleton<IWebPages, MauiWebPages>();
        builder.Services.AddSingleton<IPdfPrinter, ApplePdfPrinter>();
        builder.Services.AddSingleton<IPdfRasterizer, ApplePdfRasterizer>();
        builder.Services.AddSingleton<IDictation, AppleDictation>();

        // The sync mirrors the store's catalogue and keeps answering afterwards.
        _ = Task.Run(() => device.Sync.RunAsync(CancellationToken.None));

        var app = builder.Build();

        // The loop that puts the register's orders on the server.
        var journal = PosDevice.OrderRunner(app.Services);

        // Created after Build because the runner is resolved from the built services; none of
        // these loops can be cancelled.
        _ = Task.Run(() => journal.LoopAsync(PosDevice.OrderRunnerInterval, CancellationToken.None));

        // The register's own update loop.
        _ = Task.Run(() => app.Services.GetRequiredService<AppUpdates>().RunAsync(CancellationToken.None));

        return app;
    }

    /// <summary>Where a register's named data folder lives.</summary>
    public static string RegisterFolder(string name) =>
        Path.Combine(FileSystem.AppDataDirectory, "pos", name);

    /// <summary>
    /// Remembered in Preferences, so the next start points at the same server.
    /// </summary>
    public static void RememberSyncServer(Uri address, string? accessKey)
    {
        Preferences.Set(SyncServerKey, address.ToString());

        if (accessKey is null)
        {
            Preferences.Remove(SyncAccessKey);
        }
        else
        {
            Preferences.Set(SyncAccessKey, accessKey);
        }
    }

    /// <summary>
    /// What the setup screen hands back. Kept in Preferences and applied when the shell is
    /// brought up again.
    /// </summary>
    public static void CompleteSetup(DeviceSetupResult result)
    {
        if (result.SyncServer is { } uri)
        {
            RememberSyncServer(uri, result.AccessKey);
        }

        if (result.StoreOrganizationalUnitId is { } ou)
        {
            Preferences.Set(StoreOuKey, ou);
        }

        if (result.StoreName is { } name)
        {
            Preferences.Set(StoreNameKey, name);
        }

        if (result.DataFolder is { } folder)
        {
            Preferences.Set(DataFolderKey, folder);
        }

        // Written last, after the other choices, because this key is what IsSetUp reads.
        Preferences.Set(AppKey, result.App);

        Restart();
    }

    /// <summary>
    /// Moves this register to another store and its data folder.
    /// </summary>
    public static void ChangeStore(int organizationalUnitId, string storeName, string dataFolder)
    {
        Preferences.Set(StoreOuKey, organizationalUnitId);
        Preferences.Set(StoreNameKey, storeName);
        Preferences.Set(DataFolderKey, dataFolder);

        Restart();
    }

    public static void SetUpAgain()
    {
        // The folder is kept, so setting up again lands on the same database unless the
        // operator changes it.
        Preferences.Remove(AppKey);

        Restart();
    }

    /// <summary>
    /// Nothing happens when there is no window; the Preferences already written then take effect at
    /// the next launch.
    /// </summary>
    private static void Restart()
    {
        // The reopen page brings the shell up again with what Preferences now hold.
        var window = Application.Current?.Windows.Count > 0 ? Application.Current.Windows[0] : null;
        if (window is not null)
        {
            window.Page = new ReopenPage();
        }
    }

    private static MauiApp BuildMobile(MauiAppBuilder builder)
    {
        // The same catalogue the workstation reads.
        var ou = Preferences.Get(StoreOuKey, 22);

        var dataFolder = Preferences.Get(DataFolderKey, null) is { } chosen
            ? RegisterFolder(chosen)
            : Path.Combine(FileSystem.AppDataDirectory, "pos");

        var catalog = Path.Combine(dataFolder, $"snapshot_{ou}.db");

        var options = new MobileOptions(Path.Combine(FileSystem.AppDataDirectory, "mobile"))
        {
            DefaultGateway = "https://gateway.example",

            // The register's synced catalogue, where there is one yet.
            CatalogPath = File.Exists(catalog) ? catalog : null,

            // The store is given only together with a catalogue for it.
            StoreOrganizationalUnitId = File.Exists(catalog) ? ou : null,
        };

        builder.Services.AddMobileDevice(options);

        var app = builder.Build();

        var journal = app.Services.GetRequiredService<JalbeZa.Changes.JournalRunner>();

        _ = Task.Run(() => journal.LoopAsync(app.Services.GetRequiredService<MobileOptions>().LoopInterval, CancellationToken.None));

        return app;
    }
}
