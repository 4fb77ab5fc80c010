using Qualara.Inventory.Web.ServiceClients;
using System.Collections.Generic;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Edit-tab descriptor.</summary>
public sealed record ProductEditTab(string SystemName, string Caption);

/// <summary>The typed payload of a single product-edit draft.</summary>
public sealed record ProductEditData(
    int Id,
    string Identifier,
    string Name,
    string Description,
    string GlobalTradeItemNumber,
    int CategoryId,
    decimal? CostPrice,
    bool PhasedOut,
    bool IsVisibleInCashRegister,
    bool IsUserDefinedPriceAllowed,
    bool IsFractionalQuantityAllowed,
    bool IncludedInSearch,
    bool UsePurchaseQuantitySettings,
    int? MinQuantity,
    int? MaxQuantity,
    string Manufacturer,
    IReadOnlyList<string> Locations,
    IReadOnlyList<SupplierRow> Suppliers,
    IReadOnlyList<AttributeRow> Attributes)
{
    /// <summary>
    /// Set apart from the positional parameters, so a draft built without naming a kind counts as a
    /// product. Fits then treats it as belonging in a product category and not in a service
    /// category, so a service must set Kind explicitly or it will be accepted by product categories
    /// and refused by service ones.
    /// </summary>
    public ProductKind Kind { get; init; } = ProductKind.Stock;

    /// <summary>
    /// Whether a product of the given <paramref name="kind"/> may be placed in
    /// a category of the given <paramref name="purpose"/>. A product category
    /// takes anything but services, a service category takes only services,
    /// and any other purpose always fits.
    /// </summary>
    public static bool Fits(ProductCategoryPurpose purpose, ProductKind kind) =>
        purpose switch
        {
            ProductCategoryPurpose.StockOnly => kind != ProductKind.Service,
            ProductCategoryPurpose.ServiceOnly => kind == ProductKind.Service,
            _ => true
        };
}
