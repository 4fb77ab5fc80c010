
namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>One store the operator has at least one POS register on.</summary>
public sealed record RegisterStore(int OrganizationalUnitId, string Name, int CashRegisters, string DataFolder);

/// <summary>
/// The operator's stores. Where a store's data file sits is derivable from the
/// gateway and the tenant and the store, so it is not stored.
/// </summary>
public sealed class RegisterStores(RegisterAccess access)
{
    /// <summary>
    /// Without platform details no store folder can be derived, so the list is empty rather than
    /// partial; stores are only fetched once the platform is known.
    /// </summary>
    public async Task<IReadOnlyList<RegisterStore>> ListAsync()
    {
        var platform = await access.PlatformAsync();
        if (platform == null) return [];

        var stores = await access.StoresAsync();

        // Names are sorted case-insensitively in the current culture, so "berlin" and "Berlin" sit
        // together as a clerk would expect.
        return stores
            .Select(it => new RegisterStore(it.OrganizationalUnitId, it.Name, it.CashRegisters, DeviceSetupResult.FolderFor(platform.GatewayUrl, platform.Tenant, it.OrganizationalUnitId)))
            .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
    }
}
