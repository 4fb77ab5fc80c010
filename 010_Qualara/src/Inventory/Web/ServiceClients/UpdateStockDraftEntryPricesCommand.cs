/*
 * Command that takes a required list of price sources for stock draft entries and returns a list
 * of int-keyed price update results.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateStockDraftEntryPricesCommand : ICommandWithResult<List<KeyedResult<int, StockDraftEntryPriceUpdateResult>>>
    {
        public required List<StockDraftEntryPriceSource> Sources { get; set; }
    }
}
