using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.Maui.Storage;

namespace Qualara.PointOfSale.OfflinePos.Maui;

/// <summary>
/// The register's menu reads this when it opens, and writes it when a change is chosen.
/// Kiosk is what the next start reads - the page is made once, at start-up, and a value read
/// then does not follow the choice into a page already open.
/// </summary>
public sealed class MauiShellSettings : IShellSettings
{
    private readonly SyncEndpoint _endpoint;

    public MauiShellSettings(SyncEndpoint endpoint) => _endpoint = endpoint;

    /// <summary>
    /// Only Android is treated as able to hold the device to one application.
    /// </summary>
    public bool SupportsKiosk => OperatingSystem.IsAndroid();

    public bool IsKiosk
    {
        // On by default. Only where the platform implements it can it actually hold.
        get => Preferences.Get(KioskKey, true);
        set => Preferences.Set(KioskKey, value);
    }

    /// <summary>Preferences are what decide where the next start points, so what was chosen is
    /// what comes back. The setup's own access key is kept, since this has none of its own.</summary>
    public Uri SyncServer
    {
        // Reads the live endpoint, which can differ from Preferences until RememberSyncServer has
        // written them.
        get => _endpoint.Current;
        set
        {
            // A null assignment is ignored, leaving the current server in place.
            if (value is null)
            {
                return;
            }

            // Switched now rather than at the next start, and remembered for the next start.
            _endpoint.Change(value, _endpoint.AccessKey);
            // The existing access key goes with the new address, so changing the server never
            // clears the key.
            MauiProgram.RememberSyncServer(value, _endpoint.AccessKey);
        }
    }

    public const string KioskKey = "kiosk";
}
