/*
 * Command with no result that selects stock draft entries through a required appendix-or-filter
 * criteria. It has optional switches to update sales prices, manual cost prices and product
 * locations, and each switch has its own exclusion id list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BookStockDraftEntriesCommand : ICommand
{
    public Optional<BookingOperationCostPriceAdjustmentsMode> CostPriceAdjustmentsMode { get; set; }
    public required AppendixOrFilter Criteria { get; set; }
    public Optional<bool> DeleteFutureSettlementEntries { get; set; }
    public Optional<int> LabelDraftId { get; set; }
    public Optional<IList<int>> ManualCostPriceUpdateExclusions { get; set; }
    public Optional<IList<int>> ProductLocationUpdateExclusions { get; set; }
    public Optional<IList<int>> SalesPriceUpdateExclusions { get; set; }
    public Optional<bool> SkipUseDefaultLocation { get; set; }
    /// <summary>
    /// This id is required as well, so both it and Criteria must be set in the object initializer.
    /// </summary>
    public required int StockDraftId { get; set; }
    public Optional<bool> UpdateManualCostPrices { get; set; }
    public Optional<bool> UpdateProductLocations { get; set; }
    public Optional<bool> UpdateSalesPrices { get; set; }
}
