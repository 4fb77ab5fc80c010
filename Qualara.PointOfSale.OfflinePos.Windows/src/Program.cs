/*
 * Starts the Windows POS in one of three modes: the mobile app, a first-run setup followed by the
 * sales app, or the sales app directly. Each setting is taken from the saved setup choice first,
 * then from environment variables, then from a fixed default. The sales path builds a device, an
 * HTTP client over a handler that holds the sync endpoint, and a service container. It then runs
 * the sync, order and update loops on pool threads while the window's message loop runs on this
 * STA thread. Closing the window cancels the loops, waits up to five seconds for them and disposes
 * the services.
 */
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App;
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Qualara.PointOfSale.OfflinePos.Mobile;
using Qualara.PointOfSale.OfflinePos.Mobile.Components;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Shared.Printing;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.AspNetCore.Components.WebView.WindowsForms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using Velopack;

namespace Qualara.PointOfSale.OfflinePos.Windows;

/// <summary>
/// One window with the POS UI in a WebView2 control.
/// </summary>
internal static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        VelopackApp.Build().Run(); // before anything else, for install/update hooks

        // These defaults reach the background loops started later too, because pool threads that
        // never set their own culture use them.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo("da-DK");
        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("da-DK");
        Texts.OnComputer = true;
        ApplicationConfiguration.Initialize();

        // Either source turns kiosk on: the switch in any letter case, or POS_KIOSK exactly "1",
        // so POS_KIOSK=true leaves it off.
        var kiosk =
            Array.Exists(args, it => it.Equals("--kiosk", StringComparison.OrdinalIgnoreCase)) ||
            Environment.GetEnvironmentVariable("POS_KIOSK") == "1";

        // Checked before setup and the data folder, so mobile mode never reads POS_OU or the saved
        // setup choice.
        if (Array.Exists(args, it => it.Equals("--mobile", StringComparison.OrdinalIgnoreCase))
            || Environment.GetEnvironmentVariable("POS_APP") == "mobile")
        {
            RunMobile(kiosk);
            return;
        }

        // First run: the setup form runs before the device opens its files. A process given `POS_OU` skips
        // it, so unattended installs change nothing.
        var presetUnit = Environment.GetEnvironmentVariable("POS_OU") is { Length: > 0 };
        // A null choice has two causes here: POS_OU is preset, or nothing has been saved yet.
        var choice = presetUnit ? null : WindowsSetup.Load();
        if (!presetUnit && choice is null)
        {
            // Closing the setup window without a store ends the process before any data file is
            // created.
            if (!RunSetup(kiosk)) return;
            // Read back from what RunSetup saved, so this run and later runs see the same stored
            // answer.
            choice = WindowsSetup.Load();
        }

        // The data folder: the setup's answer first, then the environment, then the fixed place.
        var directory = choice?.DataFolder
            ?? Environment.GetEnvironmentVariable("POS_DATA") ?? WindowsSetup.Root;
        Directory.CreateDirectory(directory);

        // Without a choice, POS_OU must hold an integer, parsed with the invariant culture, so
        // "42" gives unit 42.
        var unit = choice?.OrganizationalUnitId
            ?? int.Parse(Environment.GetEnvironmentVariable("POS_OU")!, CultureInfo.InvariantCulture);

        // The snapshot name carries the unit (unit 42 gives snapshot_42.db), while outbox.db has
        // one fixed name per data folder.
        var options = new PosDeviceOptions(
            SnapshotPath: Path.Combine(directory, $"snapshot_{unit}.db"),
            OutboxPath: Path.Combine(directory, "outbox.db"),
            OrganizationalUnitId: unit,
            SyncServer: choice?.SyncServer ?? Environment.GetEnvironmentVariable("POS_SYNC_SERVER") ?? "http://localhost:5299/",
            StoreName: choice?.StoreName ?? Environment.GetEnvironmentVariable("POS_STORE_NAME") ?? "Butik")
        {
            DeviceName = Environment.MachineName,
            Installation = InstallationPlatform.Windows,
            KeyProtection = new DpapiKeyProtection(),
            CompactByDefault = true,
        };

        // The endpoint, also handed to the UI: `UserToken` is set once the device exists.
        var endpoint = new SyncEndpoint(new Uri(options.SyncServer), choice is not null ? choice.AccessKey : Environment.GetEnvironmentVariable("POS_SYNC_KEY"));

        var handler = new SyncEndpointHandler(endpoint)
        {
            InnerHandler = new HttpClientHandler(),
        };

        // The five-minute timeout applies to each request, and `using` disposes the client only
        // after the device declared below it.
        using var http = new HttpClient(handler)
        {
            BaseAddress = SyncEndpoint.Placeholder,
            Timeout = TimeSpan.FromMinutes(5),
        };

        // Declared after the client, so at the end of Main the device is disposed first, while its
        // client still exists.
        using var device = new PosDevice(options, http, TimeProvider.System, new UiStall(TimeProvider.System));
        endpoint.UserToken = device.UserTokenAsync;
        device.CrashLog.WatchUnhandled();

        var shellSettings = new WindowsShellSettings();

        var services = new ServiceCollection();
        services.AddSingleton<IShellSettings>(shellSettings);
        services.AddWindowsFormsBlazorWebView();
        services.AddLogging()
            .AddSingleton<ILoggerProvider, CrashLogLoggerProvider>()
            .AddSingleton<WindowsPdfPrinter>();

        services.AddSingleton<IPrinterConnector, WindowsPrinterConnector>();
        services.AddSingleton<IWebPages, WindowsWebPages>();
        services.AddSingleton<IAppUpdater, VelopackAppUpdater>();
        services.AddSingleton<Qualara.PointOfSale.OfflinePos.App.Components.INativeSpeechInput, WindowsSpeechInput>();
        // All three interfaces resolve to the single WindowsPdfPrinter singleton, so they share
        // one printer object and its state.
        services.AddSingleton<IPdfPrinter>(e => e.GetRequiredService<WindowsPdfPrinter>());
        services.AddSingleton<INamedPdfPrinter>(e => e.GetRequiredService<WindowsPdfPrinter>());
        services.AddSingleton<IPdfRasterizer>(e => e.GetRequiredService<WindowsPdfPrinter>());

        // Registered only when a setup choice exists; a POS_OU-preset run has no
        // IDeviceSetupShell.
        if (choice is not null)
            services.AddSingleton<IDeviceSetupShell, WindowsDeviceSetupShell>();

        device.Register(services);

        // The provider can't take new registrations once built, so every registration, the
        // device's included, comes before this line.
        var provider = services.BuildServiceProvider();

        using var stop = new CancellationTokenSource();
        // The three loops share one token and start before the window, so they already run while
        // the UI is loading.
        var sync = Task.Run(() => device.Sync.RunAsync(stop.Token));
        var orders = Task.Run(() => PosDevice.OrderRunner(provider).LoopAsync(PosDevice.OrderRunnerInterval, stop.Token));
        var updates = Task.Run(() => provider.GetRequiredService<AppUpdates>().RunAsync(stop.Token));

        using (var window = new MainForm(
            provider,
            kiosk,
            "Sapera Go",
            typeof(DeviceStart),
            new Dictionary<string, object?> { ["Endpoint"] = endpoint }))
        {
            // Set before Application.Run so that kiosk changes from the UI find the window.
            shellSettings.Form = window;
            Application.Run(window);
        }

        stop.Cancel();
        // Waits at most five seconds for all three loops and swallows an aggregate whose first
        // inner error is a cancellation; any other fault is rethrown, and a timeout lets Main go
        // on.
        try { Task.WaitAll([sync, orders, updates], TimeSpan.FromSeconds(5)); } catch (AggregateException e) when (e.InnerException is OperationCanceledException) { }
        // DisposeAsync also disposes services that implement only IAsyncDisposable, which the
        // provider's synchronous Dispose rejects.
        provider.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }

    /// <summary>
    /// The first-run setup: a window of its own with just the services the setup screen needs. True once a
    /// store was chosen and saved; false when the window was closed without one.
    /// </summary>
    static bool RunSetup(bool kiosk)
    {
        // One stall object serves both the registered singleton and every LocalCache that
        // LoginStorage creates.
        var stall = new UiStall(TimeProvider.System);

        var services = new ServiceCollection();
        services.AddWindowsFormsBlazorWebView();
        services.AddLogging();
        services.AddSingleton(TimeProvider.System);
        services.AddSingleton(stall);
        services.AddSingleton<UiErrors>();
        services.AddSingleton<Texts>(new Texts(() => null, _ => { }, null, null).Use());
        services.AddSingleton<IAppUpdater, VelopackAppUpdater>();

        // This provider is disposed when RunSetup returns; the sales app builds its own.
        using var provider = services.BuildServiceProvider();

        DeviceSetupResult? chosen = null;
        MainForm? shown = null;

        // A store logged out of earlier is offered again.
        var previous = WindowsSetup.LoadLoggedOut();
        // The server comes from a store logged out of earlier, else from POS_SYNC_SERVER, else
        // from the fixed default.
        var server = previous?.SyncServer
            ?? Environment.GetEnvironmentVariable("POS_SYNC_SERVER") ?? "https://sync.example/";
        // The address is split into three parts and rebuilt with For; when For returns null,
        // InitialAddress is null.
        var parts = SyncServerAddress.Split(server);

        var parameters = new Dictionary<string, object?>
        {
            ["InitialAddress"] = SyncServerAddress.For(parts.Item1, parts.Item2, parts.Item3)?.ToString(),
            ["InitialAccessKey"] = previous?.AccessKey ?? Environment.GetEnvironmentVariable("POS_SYNC_KEY"),
            ["InitialStoreOrganizationalUnitId"] = previous?.OrganizationalUnitId,
            ["OnDone"] = EventCallback.Factory.Create<DeviceSetupResult>(new object(), (DeviceSetupResult result) =>
            {
                // The result is kept before the window closes, so it still holds once
                // Application.Run returns.
                chosen = result;
                shown?.Close();
            }),
            ["LoginStorage"] = new Func<string, ISessionStorage>(name =>
            {
                // Each name gets its own folder and online.db file; CreateDirectory does nothing
                // if the folder already exists.
                var folder = WindowsSetup.RegisterFolder(name);
                Directory.CreateDirectory(folder);
                return new App.Online.CacheSessionStorage(new LocalCache(Path.Combine(folder, "online.db"), TimeProvider.System, stall), null);
            }),
        };

        // shown is assigned in this same statement, so the OnDone callback can close the window;
        // before this point its shown?.Close() would do nothing.
        using (var window = shown = new MainForm(provider, kiosk, "Sapera Go", typeof(DeviceSetup), parameters))
            Application.Run(window);

        // Closing the window without OnDone leaves chosen null: nothing is saved and Main ends.
        if (chosen is null) return false;

        // Saved so that Main's second WindowsSetup.Load() finds the choice.
        WindowsSetup.Save(chosen);
        return true;
    }

    /// <summary>
    /// The mobile app. Same WebView and Windows machinery, its own services and routes: none of
    /// the PosDevice, the sync or the printers of the sales app.
    /// </summary>
    static void RunMobile(bool kiosk)
    {
        // POS_DATA is also the sales app's variable; without it the data goes to a Mobile folder
        // under the user's local application data.
        var dataFolder = Environment.GetEnvironmentVariable("POS_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sapera", "Mobile");

        var services = new ServiceCollection();
        services.AddWindowsFormsBlazorWebView();

        // The gateway, tenant and catalog variables may be unset and are passed on as null.
        services.AddMobileDevice(new MobileOptions(dataFolder)
        {
            DefaultGateway = Environment.GetEnvironmentVariable("POS_GATEWAY"),
            DefaultTenant = Environment.GetEnvironmentVariable("POS_TENANT"),
            CatalogPath = Environment.GetEnvironmentVariable("POS_CATALOG"),
        });

        var provider = services.BuildServiceProvider();

        using var stop = new CancellationTokenSource();
        var runner = provider.GetRequiredService<JournalRunner>();
        // A single journal loop, paced by the interval of the registered MobileOptions.
        var push = Task.Run(() => runner.LoopAsync(provider.GetRequiredService<MobileOptions>().LoopInterval, stop.Token));

        using (var window = new MainForm(provider, kiosk, "Sapera mobil", typeof(MobileApp)))
            Application.Run(window);

        stop.Cancel();
        // The same shutdown as the sales app, but with one loop to wait for.
        try { push.Wait(TimeSpan.FromSeconds(5)); } catch (AggregateException e) when (e.InnerException is OperationCanceledException) { }
        provider.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
