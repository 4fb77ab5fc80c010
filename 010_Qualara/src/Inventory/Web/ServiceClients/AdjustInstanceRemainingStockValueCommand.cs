/*
 * Command that adjusts the remaining stock value of a product instance at one stock entry to
 * TargetStockValue. All three members are required, and the declared result is Unit.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class AdjustInstanceRemainingStockValueCommand : ICommandWithResult<Unit>
{
    public required int InstanceId { get; set; }
    public required int StockEntryId { get; set; }
    public required decimal TargetStockValue { get; set; }
}
