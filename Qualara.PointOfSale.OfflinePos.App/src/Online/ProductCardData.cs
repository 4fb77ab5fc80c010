using System.Collections.Generic;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One row of the flat product-card data: the product with its category, prices, barcodes,
/// stock and image ids.
/// </summary>
public sealed record ProductCardData(
    int Id,
    string Name,
    string Identifier,
    string Description,
    string GlobalTradeItemNumber,
    decimal? CostPrice,
    bool IsPhasedOut,
    string Category,
    int PriceOrganizationalUnitId,
    IReadOnlyList<PriceRow> Prices,
    IReadOnlyList<BarcodeRow> Barcodes,
    IReadOnlyList<StockRow> Stock,
    IReadOnlyList<int> ImageIds);

/// <summary>One price-type amount with its type id and name.</summary>
public sealed record PriceRow(int TypeId, string TypeName, decimal? Amount, bool IsCurrent, bool IsReadOnly, bool IsInterval, bool IsActive);

/// <summary>Available stock at an organizational unit.</summary>
public sealed record StockRow(int OrganizationalUnitId, string Store, decimal Available, bool IsThisStore);

/// <summary>
/// One per-location line of a product's stock summary, with the available, in-stock, added,
/// subtracted and reserved quantities.
/// </summary>
public sealed record StockSummaryRow(
    int OrganizationalUnitId,
    string Location,
    decimal Available,
    decimal InStock,
    decimal Added,
    decimal Subtracted,
    decimal Reserved);
