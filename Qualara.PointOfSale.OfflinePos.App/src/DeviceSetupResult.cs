using System.Linq;

namespace Qualara.PointOfSale.OfflinePos.App;

/// <summary>
/// What the device learns during pairing.
/// </summary>
/// <param name="DataFolder">Where this store's local database lives.</param>
public sealed record DeviceSetupResult(
    string App,
    Uri SyncServer,
    string AccessKey,
    int? StoreOrganizationalUnitId,
    string? StoreName,
    string? DataFolder = null)
{
    /// <summary>
    /// Local folder for a store: the sync server, the tenant AND the organizational unit, so switching any of
    /// them builds a fresh folder instead of reusing one full of another server's (or tenant's, or unit's) data.
    /// </summary>
    public static string FolderFor(string gatewayUrl, string? tenant, int organizationalUnitId)
    {
        // A URL that does not parse falls back to "server", so every such URL shares one host
        // part.
        string hostPart = Uri.TryCreate(gatewayUrl, UriKind.Absolute, out Uri? u) ? u.Host : "server";
        // Lowercased so case differences in tenant or host never produce a second folder.
        string name = $"{(tenant ?? "store").ToLowerInvariant()}-{hostPart.ToLowerInvariant()}-{organizationalUnitId}";
        // Any character but a letter, digit or hyphen becomes '_', so "main-sync.example.com-7"
        // turns into "main-sync_example_com-7".
        return new string(name.Select(it => char.IsLetterOrDigit(it) || it == '-' ? it : '_').ToArray());
    }
}
