using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Velopack;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>
/// Background update check using Velopack against a static-file feed.
/// SYNCTOOL_UPDATE_URL overrides the feed URL; when unset, the default feed is used.
/// </summary>
internal static class VelopackUpdater
{
    private const string DefaultUpdateUrl = "https://updates.example/synctool-updates";

    private static string? ResolveSource()
    {
        // An empty variable is not null, so it does not fall back to the default. It then disables
        // updates through the whitespace check below.
        return Environment.GetEnvironmentVariable("SYNCTOOL_UPDATE_URL") ?? DefaultUpdateUrl;
    }

    /// <summary>Synchronous wrapper.</summary>
    public static void CheckAndApply()
    {
        // Blocks the calling thread until the check, and any download, finishes.
        CheckAndApplyAsync().GetAwaiter().GetResult();
    }

    public static async Task CheckAndApplyAsync()
    {
        var source = ResolveSource();
        if (string.IsNullOrWhiteSpace(source))
        {
            return; // disabled
        }

        try
        {
            var mgr = new UpdateManager(source);
            // Builds not installed through Velopack, such as development runs, never update.
            if (!mgr.IsInstalled)
            {
                return; // not an installed build
            }

            var newVersion = await mgr.CheckForUpdatesAsync();
            // A null result means no newer version is in the feed.
            if (newVersion is null)
            {
                return;
            }

            await mgr.DownloadUpdatesAsync(newVersion);
            // On success this hands over to Velopack to install and restart, so no later step here
            // should be relied on.
            mgr.ApplyUpdatesAndRestart(newVersion);
        }
        catch (Exception ex)
        {
            // Update failures should not block launch.
            Trace.TraceWarning("Velopack update check skipped: " + ex.Message);
        }
    }
}
