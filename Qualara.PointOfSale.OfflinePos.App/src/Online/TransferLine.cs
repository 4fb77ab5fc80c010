using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>One entry of a transfer draft (list slice) — the product, stock-unit, from/to
/// locations, count and the captured CostPrice/SalesPrice.</summary>
public sealed record TransferLine(
    int Id, int ProductId, int? VariantId, int? InstanceId,
    string Name, string Identifier, string Serial,
    int FromOrganizationalUnitId, int ToOrganizationalUnitId,
    string FromLocation, string ToLocation,
    decimal Count, decimal CostPrice, decimal SalesPrice,
    StockTransferEntrySalesPriceKind PriceKind, bool IsPriceManual);
