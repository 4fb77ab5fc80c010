using Qualara.PointOfSale.OfflinePos.Shared;

namespace Qualara.PointOfSale.OfflinePos.Maui;

/// <summary>
/// The register's implementation of the seam the shared setup screen calls. The screen lives in
/// Shell.Shared because the workstation runs it too.
/// </summary>
public sealed class MauiDeviceSetupShell : IDeviceSetupShell
{
    /// <summary>
    /// Both calls go to MauiProgram, which writes Preferences and reopens the shell.
    /// </summary>
    public void SetUpAgain() => MauiProgram.SetUpAgain();

    public void ChangeStore(int organizationalUnitId, string storeName, string dataFolder) =>
        MauiProgram.ChangeStore(organizationalUnitId, storeName, dataFolder);
}
