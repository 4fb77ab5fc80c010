/*
 * Holds a sale number with an optional sale item id and exchange label id.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Sales;

public sealed record ReturnSource(string SaleNumber, int? SaperaSaleItemId, int? ExchangeLabelId = null);
