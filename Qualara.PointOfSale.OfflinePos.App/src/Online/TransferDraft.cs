using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>List-row slice of a stock transfer draft — what the online App's draft list
/// binds to. The destination is read from <see cref="ToOrganizationalUnitId"/>.</summary>
public sealed record TransferDraft(int Id, string Name, int? ToOrganizationalUnitId, StockTransferEntrySalesPriceKind? PriceKind, int LineCount);
