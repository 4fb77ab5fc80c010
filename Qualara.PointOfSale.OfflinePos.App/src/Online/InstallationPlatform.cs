namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>The platform the app is installed on, as the host tells it.</summary>
public enum InstallationPlatform
{
    Windows,
    Macos,
    iOS,
    Android,
}
