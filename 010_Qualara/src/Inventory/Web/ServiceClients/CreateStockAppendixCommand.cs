/*
 * Requests a stock appendix on the draft given by StockDraftId and is answered with a
 * StockAppendixCreateResult, the type CreateStockDraftEntryCommand names as its possible input.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockAppendixCommand : ICommandWithResult<StockAppendixCreateResult>
    {
        public Optional<string> Description { get; set; }
        public Optional<StockAppendixSourceInfo> StockAppendixSource { get; set; }
        public required int StockDraftId { get; set; }        
        public Optional<int> UserDefinedAppendixNumber { get; set; }
    }
}
