// Stand-in for the point of sale's Windows start (Program.Main) on a machine without its web view: the same steps, in
// the same order and with the same environment variables (POS_OU, POS_DATA, POS_SYNC_SERVER, POS_SYNC_KEY, POS_STORE_NAME,
// POS_APP=mobile or --mobile, POS_GATEWAY, POS_TENANT, POS_CATALOG), with each window served by Blazor Server (BlazorHost)
// and only the platform-neutral host services the code offers. The setup is kept as the Windows shell keeps it (WindowsSetup:
// setup.json under the local application data folder, Misavia/OfflinePos; on Linux ~/.local/share or $XDG_DATA_HOME).
// Start: dotnet run --project stubs/PosHost (then open http://127.0.0.1:5200/ in a browser; --urls to move it)
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Mobile;
using Qualara.PointOfSale.OfflinePos.Mobile.Components;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.Windows;

namespace Qualara.Stubs.PosHost;

public static class Program
{
    private static WebApplication? _running;
    private static bool _restart;

    /// <summary>The web app now running: the setup's, the register's or the mobile app's.</summary>
    internal static WebApplication? Running => _running;

    public static void Main(string[] args)
    {
        // The Windows shell runs Velopack's install hooks first; this host is not installed, and updates stay with NoAppUpdater.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo("da-DK");
        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("da-DK");
        Texts.OnComputer = true;
        // WindowsSetup keeps setup.json in the local application data folder, which Windows always has; a new Linux user
        // may lack it (~/.local/share), and a missing one would put setup.json in the working folder.
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        // Application.Restart (setting the device up again, changing store) ends the web app and starts from the top.
        do
        {
            _restart = false;
            Run(args);
        }
        while (_restart);
    }

    /// <summary>Ends the running web app and has <see cref="Main"/> start again (Application.Restart).</summary>
    internal static void Restart()
    {
        _restart = true;
        _running?.Lifetime.StopApplication();
    }

    private static void Run(string[] args)
    {
        // Kiosk (--kiosk, POS_KIOSK=1) is a window over the taskbar in the Windows shell; here full screen is the browser's to give
        // (its own --kiosk), so the switch is only taken out of the web app's arguments.
        args = Without(args, "--kiosk");

        // Mobile mode returns before setup, so it never needs or writes the store setup.
        if (Array.Exists(args, it => it.Equals("--mobile", StringComparison.OrdinalIgnoreCase))
            || Environment.GetEnvironmentVariable("POS_APP") == "mobile")
        {
            RunMobile(Without(args, "--mobile"));
            return;
        }

        // First run: the setup page comes before the device opens its files; POS_OU skips it.
        var presetUnit = Environment.GetEnvironmentVariable("POS_OU") is { Length: > 0 };
        var choice = presetUnit ? null : WindowsSetup.Load();
        if (!presetUnit && choice is null)
        {
            // Stopping the host without a store chosen ends the process before any data folder is created.
            if (!RunSetup(args)) return;
            choice = WindowsSetup.Load();
        }

        // The data folder: the setup's answer first, then the environment, then the fixed place.
        var directory = choice?.DataFolder
            ?? Environment.GetEnvironmentVariable("POS_DATA") ?? WindowsSetup.Root;
        Directory.CreateDirectory(directory);

        var unit = choice?.OrganizationalUnitId
            ?? int.Parse(Environment.GetEnvironmentVariable("POS_OU")!, CultureInfo.InvariantCulture);

        var options = new PosDeviceOptions(
            SnapshotPath: Path.Combine(directory, $"snapshot_{unit}.db"),
            OutboxPath: Path.Combine(directory, "outbox.db"),
            OrganizationalUnitId: unit,
            SyncServer: choice?.SyncServer ?? Environment.GetEnvironmentVariable("POS_SYNC_SERVER") ?? "http://localhost:5299/",
            StoreName: choice?.StoreName ?? Environment.GetEnvironmentVariable("POS_STORE_NAME") ?? "Butik")
        {
            DeviceName = Environment.MachineName,
            // The Windows shell says Windows and protects the signing key with DPAPI; no key protection here keeps it as a PEM file.
            Installation = InstallationPlatform.Windows,
            CompactByDefault = true,
        };

        var endpoint = new SyncEndpoint(new Uri(options.SyncServer), choice is not null ? choice.AccessKey : Environment.GetEnvironmentVariable("POS_SYNC_KEY"));

        var handler = new SyncEndpointHandler(endpoint)
        {
            InnerHandler = new HttpClientHandler(),
        };

        using var http = new HttpClient(handler)
        {
            BaseAddress = SyncEndpoint.Placeholder,
            Timeout = TimeSpan.FromMinutes(5),
        };

        using var device = new PosDevice(options, http, TimeProvider.System, new UiStall(TimeProvider.System));
        endpoint.UserToken = device.UserTokenAsync;
        device.CrashLog.WatchUnhandled();

        var builder = BlazorHost.Create(args);
        var services = builder.Services;
        services.AddSingleton<IShellSettings>(new ShellSettings(endpoint));
        services.AddSingleton<ILoggerProvider, CrashLogLoggerProvider>();
        // Of the host services the Windows shell gives from Windows, only the platform-neutral ones: a printed PDF goes to a folder.
        // Printers (NetworkPrinterConnector), web pages (NoWebPages), dictation (NoDictation), card secrets (OutboxSecrets),
        // soft POS (NoSoftPos) and updates (NoAppUpdater) are PosDevice.Register's own; speech input is the browser's.
        services.AddSingleton<IPdfPrinter>(new FolderPdfPrinter(Path.Combine(directory, "pdf"), TimeProvider.System));

        // Only a store chosen through setup gets the setup shell; a POS_OU start has no saved setup to change.
        if (choice is not null)
            services.AddSingleton<IDeviceSetupShell, WindowsDeviceSetupShell>();

        device.Register(services);

        using var app = _running = BlazorHost.Show(builder, "Sapera Go", typeof(DeviceStart),
            new Dictionary<string, object?> { ["Endpoint"] = endpoint });
        var provider = app.Services;

        using var stop = new CancellationTokenSource();
        // The three loops start before the page is served, so sync runs during startup.
        var sync = Task.Run(() => device.Sync.RunAsync(stop.Token));
        var orders = Task.Run(() => PosDevice.OrderRunner(provider).LoopAsync(PosDevice.OrderRunnerInterval, stop.Token));
        var updates = Task.Run(() => provider.GetRequiredService<AppUpdates>().RunAsync(stop.Token));

        app.Run();
        _running = null;

        stop.Cancel();
        try { Task.WaitAll([sync, orders, updates], TimeSpan.FromSeconds(5)); } catch (AggregateException e) when (e.InnerException is OperationCanceledException) { }
    }

    /// <summary>
    /// The first-run setup: a web app of its own with just the services the setup page needs. True once a store was chosen
    /// and saved; false when the host was stopped without one.
    /// </summary>
    private static bool RunSetup(string[] args)
    {
        var stall = new UiStall(TimeProvider.System);

        var builder = BlazorHost.Create(args);
        var services = builder.Services;
        services.AddSingleton(TimeProvider.System);
        services.AddSingleton(stall);
        services.AddSingleton<UiErrors>();
        services.AddSingleton<Texts>(new Texts(() => null, _ => { }, null, null).Use());
        // The Windows shell adds its Velopack updater here; without an updater the setup page skips its update-first step.

        DeviceSetupResult? chosen = null;
        WebApplication? shown = null;

        // A store logged out of earlier is offered again.
        var previous = WindowsSetup.LoadLoggedOut();
        var server = previous?.SyncServer
            ?? Environment.GetEnvironmentVariable("POS_SYNC_SERVER") ?? "https://sync.example/";
        var parts = SyncServerAddress.Split(server);

        var parameters = new Dictionary<string, object?>
        {
            ["InitialAddress"] = SyncServerAddress.For(parts.Item1, parts.Item2, parts.Item3)?.ToString(),
            ["InitialAccessKey"] = previous?.AccessKey ?? Environment.GetEnvironmentVariable("POS_SYNC_KEY"),
            ["InitialStoreOrganizationalUnitId"] = previous?.OrganizationalUnitId,
            ["OnDone"] = EventCallback.Factory.Create<DeviceSetupResult>(new object(), (DeviceSetupResult result) =>
            {
                chosen = result;
                // The window closes: the setup's web app ends, and the browser reloads into the register's.
                shown?.Lifetime.StopApplication();
            }),
            ["LoginStorage"] = new Func<string, ISessionStorage>(name =>
            {
                var folder = WindowsSetup.RegisterFolder(name);
                Directory.CreateDirectory(folder);
                return new Qualara.PointOfSale.OfflinePos.App.Online.CacheSessionStorage(new LocalCache(Path.Combine(folder, "online.db"), TimeProvider.System, stall), null);
            }),
        };

        using (var app = _running = shown = BlazorHost.Show(builder, "Sapera Go", typeof(DeviceSetup), parameters))
            app.Run();
        _running = null;

        if (chosen is null) return false;

        // Saved only after the setup's web app has ended, so Main's reload sees it.
        WindowsSetup.Save(chosen);
        return true;
    }

    /// <summary>
    /// The mobile app: its own services and root, none of the PosDevice, the sync or the printers of the sales app.
    /// </summary>
    private static void RunMobile(string[] args)
    {
        var dataFolder = Environment.GetEnvironmentVariable("POS_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sapera", "Mobile");

        var builder = BlazorHost.Create(args);
        builder.Services.AddMobileDevice(new MobileOptions(dataFolder)
        {
            DefaultGateway = Environment.GetEnvironmentVariable("POS_GATEWAY"),
            DefaultTenant = Environment.GetEnvironmentVariable("POS_TENANT"),
            CatalogPath = Environment.GetEnvironmentVariable("POS_CATALOG"),
        });

        using var app = _running = BlazorHost.Show(builder, "Sapera mobil", typeof(MobileApp));
        var provider = app.Services;

        using var stop = new CancellationTokenSource();
        var runner = provider.GetRequiredService<JournalRunner>();
        var push = Task.Run(() => runner.LoopAsync(provider.GetRequiredService<MobileOptions>().LoopInterval, stop.Token));

        app.Run();
        _running = null;

        stop.Cancel();
        try { push.Wait(TimeSpan.FromSeconds(5)); } catch (AggregateException e) when (e.InnerException is OperationCanceledException) { }
    }

    /// <summary>The arguments without the Windows shell's own switches, which the web app's configuration would not take.</summary>
    private static string[] Without(string[] args, params string[] switches) =>
        Array.FindAll(args, it => !Array.Exists(switches, s => it.Equals(s, StringComparison.OrdinalIgnoreCase)));
}
