/*
 * Command returning Unit that sets an identifier on a stock appendix and limits it to the entries
 * that the required source filter selects.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class UpdateStockAppendixSourceIdentifierCommand : ICommandWithResult<Unit>
    {
        public required int AppendixId { get; set; }
        public required string Identifier { get; set; }
        public required StockDraftEntrySourceFilter ItemSourceFilter { get; set; }
    }
}
