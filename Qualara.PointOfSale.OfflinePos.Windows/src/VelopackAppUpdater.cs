using System.Runtime.CompilerServices;
using Qualara.PointOfSale.OfflinePos.App.Updates;
using Velopack;
using Velopack.Locators;
using Velopack.Sources;

namespace Qualara.PointOfSale.OfflinePos.Windows;

/// <summary>
/// The sales app's Velopack updater. The feed is <c>POS_UPDATE_URL</c> or the default one; the channel is
/// <c>POS_UPDATE_CHANNEL</c> or the one the installed app is built for.
/// The checks and when they run are <see cref="AppUpdates"/>.
/// </summary>
/// <remarks>
/// <c>DownloadNewerAsync</c> fetches a newer release and keeps it. <c>ApplyAsync</c> ends the app: Velopack
/// waits for this process to exit, applies the update and starts the app again with the same arguments.
/// <para>
/// Builds run from source are not installed by Velopack; there <c>CurrentVersion</c> stays null.
/// </para>
/// </remarks>
internal sealed class VelopackAppUpdater : IAppUpdater
{
    /// <summary>
    /// The default feed. Environment var <c>POS_UPDATE_URL</c> overrides it.
    /// </summary>
    private const string DefaultFeed = "https://updates.example/sapera-app-updates";

    private readonly UpdateManager _manager;
    private UpdateInfo? _ready;

    public VelopackAppUpdater()
    {
        var url = Environment.GetEnvironmentVariable("POS_UPDATE_URL") ?? DefaultFeed;
        // None means: use the channel the installed app is built for.
        var forced = Environment.GetEnvironmentVariable("POS_UPDATE_CHANNEL");
        // A blank channel counts as none, so an empty variable does not force an empty channel.
        _manager = new UpdateManager(url, new UpdateOptions { ExplicitChannel = string.IsNullOrWhiteSpace(forced) ? null : forced }, null);
    }

    public string? CurrentVersion =>
        // Builds run from source are not installed by Velopack; there is nothing to
        // compare with and nothing to apply.
        _manager.IsInstalled ? _manager.CurrentVersion?.ToString() : null;

    /// <inheritdoc />
    public async Task<string?> DownloadNewerAsync(CancellationToken cancellationToken)
    {
        // Returns null when no newer release exists or the app is not installed.
        var update = await _manager.CheckForUpdatesAsync();
        if (update is null) return null;

        await _manager.DownloadUpdatesAsync(update, null, cancellationToken);

        // Only a completed download is remembered; ApplyAsync does nothing until then.
        _ready = update;
        return update.TargetFullRelease.Version.ToString();
    }

    /// <inheritdoc />
    public Task ApplyAsync()
    {
        if (_ready is null)
            return Task.CompletedTask;

        // Velopack applies the update once this process has exited and restarts the app with the same arguments.
        _manager.WaitExitThenApplyUpdates(_ready.TargetFullRelease, silent: true, restart: true, Environment.GetCommandLineArgs()[1..]);

        // ApplyAsync may run on a background loop; BeginInvoke exits on the UI thread so Main's
        // shutdown runs and the process can exit.
        if (System.Windows.Forms.Application.OpenForms.Count > 0
            && System.Windows.Forms.Application.OpenForms[0] is { } window)
            window.BeginInvoke(System.Windows.Forms.Application.Exit);
        else
            System.Windows.Forms.Application.Exit();

        return Task.CompletedTask;
    }
}
