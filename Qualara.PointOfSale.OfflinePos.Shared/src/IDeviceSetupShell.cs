namespace Qualara.PointOfSale.OfflinePos.Shared;

/// <summary>
/// What the host program (Windows, Mac) does when the device is set up again or moved to another
/// store. Registered only by hosts that can do it.
/// </summary>
public interface IDeviceSetupShell
{
    void SetUpAgain();

    void ChangeStore(int organizationalUnitId, string storeName, string dataFolder);
}
