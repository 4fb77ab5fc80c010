namespace Qualara.PointOfSale.OfflinePos.Mobile;

/// <summary>
/// Settings passed once when wiring the app.
/// </summary>
public sealed record MobileOptions(string DataFolder)
{
    /// <summary>
    /// Default gateway (server URL) for the login.
    /// </summary>
    public string? DefaultGateway { get; init; }

    /// <summary>
    /// Default tenant for the login.
    /// </summary>
    public string? DefaultTenant { get; init; }

    /// <summary>
    /// File holding the offline catalogs.
    /// </summary>
    public string? CatalogPath { get; init; }

    /// <summary>
    /// The store unit sales orders are placed at.
    /// </summary>
    public int? StoreOrganizationalUnitId { get; init; }

    /// <summary>
    /// How often the device checks for and sends pending changes.
    /// </summary>
    public TimeSpan LoopInterval { get; init; } = TimeSpan.FromSeconds(30);
}
