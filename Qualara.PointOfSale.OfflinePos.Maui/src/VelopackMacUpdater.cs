using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Microsoft.Maui.ApplicationModel;
using Velopack;
using Velopack.Locators;
using Velopack.Logging;
using Velopack.Sources;

namespace Qualara.PointOfSale.OfflinePos.Maui;

/// <summary>
/// macOS Velopack updater, the platform side of the runtime <c>IAppUpdater</c> contract. The feed is a
/// <c>SimpleWebSource</c> at <see cref="DefaultFeed"/> unless <c>POS_UPDATE_URL</c> overrides it;
/// <c>POS_UPDATE_CHANNEL</c> selects an explicit channel.
/// </summary>
internal sealed class VelopackMacUpdater : IAppUpdater
{
    // Feed origin; POS_UPDATE_URL overrides it.
    private const string DefaultFeed = "https://pos-updates.example/sapera-app-updates";
    private readonly UpdateManager _manager;
    private UpdateInfo? _ready;

    /// <summary>
    /// A blank or whitespace POS_UPDATE_CHANNEL counts as unset, leaving the channel to Velopack's
    /// default.
    /// </summary>
    public VelopackMacUpdater()
    {
        string? channel = Environment.GetEnvironmentVariable("POS_UPDATE_CHANNEL");
        // The constructor throws when no locator exists, so callers must check IsInstalled or
        // Locator before creating an updater.
        _manager = new UpdateManager(
            new SimpleWebSource(
                Environment.GetEnvironmentVariable("POS_UPDATE_URL") ?? DefaultFeed,
                new AppleDownloader(),
                30),
            new UpdateOptions {
                ExplicitChannel = string.IsNullOrWhiteSpace(channel) ? null : channel,
            },
            Locator ?? throw new InvalidOperationException("Sapera Go is not installed by Velopack"));
    }

    /// <summary>Null when the Velopack locator could not be created (see <see cref="LocatorError"/>).</summary>
    public static readonly IVelopackLocator? Locator = CreateLocator();

    /// <summary>
    /// Whether this copy was installed and is managed by Velopack, i.e. the locator reports an
    /// installed version.
    /// </summary>
    public static bool IsInstalled
    {
        get
        {
            // Any failure while reading the installed version is treated as not installed instead
            // of breaking start.
            try { return Locator?.CurrentlyInstalledVersion is not null; }
            catch (Exception ex) when (ex is not OutOfMemoryException)
            {
                return false;
            }
        }
    }

    public string? CurrentVersion => _manager.IsInstalled ? _manager.CurrentVersion?.ToString() : null;

    public async Task<string?> DownloadNewerAsync(CancellationToken cancellationToken)
    {
        // This check takes no cancellation token, so only the download step can be cancelled.
        UpdateInfo? update = await _manager.CheckForUpdatesAsync();
        if (update is null)
            return null;
        await _manager.DownloadUpdatesAsync(update, null, cancellationToken);
        // Remembered so that ApplyAsync applies exactly the release that was downloaded.
        _ready = update;
        // Returns the target version as text, or null when the feed has nothing newer.
        return update.TargetFullRelease.Version.ToString();
    }

    /// <summary>
    /// Applies the downloaded update silently once this process has exited, restarts the app, and
    /// quits the application.
    /// </summary>
    public Task ApplyAsync()
    {
        UpdateInfo? update = _ready;
        // Nothing was downloaded yet, so there is nothing to apply and the app keeps running.
        if (update is null)
            return Task.CompletedTask;
        // The updater waits for this process to exit, so the app must quit next or the update
        // never applies.
        _manager.WaitExitThenApplyUpdates(update.TargetFullRelease, true, true, null);
        // Quit runs on the main thread because the MAUI application may only be closed from there.
        return MainThread.InvokeOnMainThreadAsync(() => Microsoft.Maui.Controls.Application.Current?.Quit());
    }

    /// <summary>
    /// Why the Velopack locator could not be created, or null when it was. Captured (not thrown) so a
    /// failure degrades to "updates unavailable" instead of stopping process start.
    /// </summary>
    public static string? LocatorError { get; private set; }

    /// <summary>File downloader that uses a default <c>HttpClientHandler</c>.</summary>
    private sealed class AppleDownloader : HttpClientFileDownloader
    {
        protected override HttpClientHandler CreateHttpClientHandler() => new HttpClientHandler();
    }

    /// <summary>
    /// Runs once through the static Locator initializer, before Program.Main reads Locator.
    /// </summary>
    private static IVelopackLocator? CreateLocator()
    {
        try
        {
            var logger = new NullVelopackLogger();
            return new OsxVelopackLocator(new DefaultProcessImpl(logger), logger);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            // Recorded instead of thrown so a locator failure cannot stop the static initializer
            // and the process start.
            LocatorError = ex.GetType().Name + ": " + ex.Message;
            Console.Error.WriteLine("[velopack] no locator - " + LocatorError);
            return null;
        }
    }
}
