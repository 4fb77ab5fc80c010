/*
 * Command that adjusts cost prices for a stock appendix given by its required id, and declares
 * Unit as its result.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class AdjustStockAppendixCostPricesCommand : ICommandWithResult<Unit>
{
    public required int AppendixId { get; set; }
}
