namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>The settings that belong to the host program rather than the device: kiosk mode and the sync server.</summary>
public interface IShellSettings
{
    bool SupportsKiosk { get; }

    bool IsKiosk { get; set; }

    /// <summary>Null when the host does not let the sync server be changed here.</summary>
    Uri? SyncServer { get; set; }
}
