/*
 * Records one cost price adjustment on a stock entry: the cost price before and after it, its
 * creation time and unique id, an optional source entry, and whether accounting has handled it.
 */
using System;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay($"StockEntryCostPriceAdjustmentRecord Id={{{nameof(Id)}}}")]
    public class StockEntryCostPriceAdjustmentRecord
    {
        public decimal CostPriceAfter { get; set; }

        public decimal CostPriceBefore { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public int Id { get; set; }

        public bool IsAccountingHandled { get; set; }

        public int? SourceEntryId { get; set; }

        public int StockEntryId { get; set; }

        public Guid UniqueId { get; set; }
    }
}
