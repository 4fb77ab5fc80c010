/*
 * Gives a draft entry's id, cost price and optional external reference, and shows its Id in the
 * debugger.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay($"StockDraftEntryInfo Id={{{nameof(Id)}}}")]
    public class StockDraftEntryInfo
    {
        public decimal CostPrice { get; set; }

        public ExternalStockEntryReference? ExternalReference { get; set; }

        public int Id { get; set; }
    }
}
