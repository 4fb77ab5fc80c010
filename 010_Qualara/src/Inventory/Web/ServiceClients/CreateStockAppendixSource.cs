/*
 * Holds the same fields as CreateStockAppendixCommand without any required member, and forms the
 * appendix part of CreateStockAppendixWithDraftEntriesCommand.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockAppendixSource
    {
        public Optional<string> Description { get; set; }
        public Optional<StockAppendixSourceInfo> StockAppendixSource { get; set; }
        public int StockDraftId { get; set; }
        public Optional<int> UserDefinedAppendixNumber { get; set; }
    }
}
