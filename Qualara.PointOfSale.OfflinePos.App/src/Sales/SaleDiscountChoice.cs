using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// One row of the discount panel: a discount the sale can take, whether it is manual, and whether it is applied to the sale.
/// </summary>
public sealed record SaleDiscountChoice(int Id, string Name, bool IsManual, bool IsApplied);
