using ProductAttributeKind = Qualara.Inventory.Web.ServiceClients.ProductAttributeKind;

namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// One product attribute as the device's cache sees it — the attribute set
/// synced by <c>BulkSyncService</c>.
///
/// A defensive copy of <see cref="ProductAttributeDto"/>, the same pattern as
/// <see cref="SupplierInfo"/>: the Avalonia layer must never see the
/// Refit-generated wire type.
/// </summary>
/// <param name="Id">Stable server id.</param>
/// <param name="SystemName">System name, e.g. "Bredde".</param>
/// <param name="DisplayName">Display name, e.g. "Bredde".</param>
/// <param name="Kind">Value kind — drives readiness and rendering.</param>
public sealed record ProductAttributeInfo(
    int Id,
    string SystemName,
    string DisplayName,
    ProductAttributeKind Kind)
{
    /// <summary>Numeric kinds capture a typed number on a variant.</summary>
    public bool IsNumeric => Kind is ProductAttributeKind.Int
        or ProductAttributeKind.IntOptions
        or ProductAttributeKind.Decimal
        or ProductAttributeKind.DecimalOptions;

    /// <summary>Options kinds capture exactly one option on a variant.</summary>
    public bool IsOptions => Kind is ProductAttributeKind.StringOptions
        or ProductAttributeKind.IntOptions
        or ProductAttributeKind.DecimalOptions;
}
