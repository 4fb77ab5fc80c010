/*
 * Requests an appendix and its draft entries in one command, built from one
 * CreateStockAppendixSource and a list of CreateStockDraftEntrySource items; ForceBook is
 * Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockAppendixWithDraftEntriesCommand : ICommandWithResult<CreateStockAppendixWithDraftEntriesResult>
    {
        public Optional<bool> ForceBook { get; set; }
        public required CreateStockAppendixSource StockAppendixSource { get; set; }
        public required IList<CreateStockDraftEntrySource> StockDraftEntrySources { get; set; }
    }
}
