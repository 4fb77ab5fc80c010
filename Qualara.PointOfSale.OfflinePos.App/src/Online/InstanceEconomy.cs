using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Complete economy of a product instance: flow from sales/purchases/
/// opening balances/structure conversions, plus the value of its current
/// physical stock as the books say it is.
/// </summary>
public sealed record InstanceEconomy(
    IReadOnlyList<InstanceEconomyLine> Flow,
    decimal FlowTotal,
    int FlowEntries,
    IReadOnlyList<ProductInstanceEntryKind> FlowKinds,
    IReadOnlyList<InstanceEconomyLine> Stock,
    decimal BooksStockValue,
    int StockEntries,
    IReadOnlyList<ProductInstanceEntryKind> StockKinds,
    decimal? InventoryStockValue)
{
    /// <summary>
    /// Flow plus the booked stock value, e.g. flow -300 and stock 450 give 150; the counted value
    /// never enters.
    /// </summary>
    public decimal Result => FlowTotal + BooksStockValue;

    /// <summary>
    /// Null when nothing was counted, which reads as no difference; both sides rounded to two
    /// decimals, so 10.004 and 10.001 match.
    /// </summary>
    public bool IsStockValueDifferent
        => InventoryStockValue is { } v
        && Math.Round(v, 2) != Math.Round(BooksStockValue, 2);
}
