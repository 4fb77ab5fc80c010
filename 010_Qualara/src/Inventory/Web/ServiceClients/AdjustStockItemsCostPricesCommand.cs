/*
 * Works like AdjustStockItemCostPricesCommand but has no stock item filter, keeping only the
 * Optional since-date and instances-only flag; its result holds a list of requisition ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AdjustStockItemsCostPricesCommand : ICommandWithResult<AdjustStockItemsCostPricesResult>
{
    public Optional<bool> OnlyWithInstances { get; set; }
    public Optional<DateTimeOffset> SinceDate { get; set; }
}
