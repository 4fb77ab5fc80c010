using Qualara.PointOfSale.OfflinePos.Orders;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Display record for a single line on the sales order page.
/// </summary>
/// <param name="Id">Line id.</param>
/// <param name="Name">Product item name.</param>
/// <param name="Identifier">Product identifier / short code.</param>
/// <param name="Quantity">Line quantity.</param>
/// <param name="Price">Per-unit price.</param>
/// <param name="Amount">Line amount.</param>
/// <param name="IsLocked">True for persisted server lines; false for lines added since the order was loaded.</param>
public sealed record SalesOrderLineView(
    int Id,
    string Name,
    string Identifier,
    decimal Quantity,
    decimal Price,
    decimal Amount,
    bool IsLocked);
