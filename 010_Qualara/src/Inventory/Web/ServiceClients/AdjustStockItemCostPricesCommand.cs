/*
 * Command that adjusts cost prices for stock items matched by a required filter, with an Optional
 * since-date and an Optional instances-only flag. Its result carries a code and a nullable
 * requisition id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AdjustStockItemCostPricesCommand : ICommandWithResult<AdjustStockItemCostPricesResult>
{
    public Optional<bool> OnlyWithInstances { get; set; }
    public Optional<DateTimeOffset> SinceDate { get; set; }
    public required StockItemFilter StockItem { get; set; }
}
