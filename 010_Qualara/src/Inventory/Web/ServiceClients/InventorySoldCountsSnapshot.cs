/*
 * Holds sold quantities for one item over fixed windows, from the last 30 days to lifetime, as
 * decimals. The windows overlap and are not reconciled here.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventorySoldCountsSnapshot
    {
        public decimal CurrentYearSoldCount { get; set; }
        public decimal Last30DaysSoldCount { get; set; }
        public decimal Last3MonthsSoldCount { get; set; }
        public decimal Last6MonthsSoldCount { get; set; }
        public decimal LifetimeSoldCount { get; set; }
        public decimal PreviousYearSoldCount { get; set; }
        public decimal YearBeforePreviousSoldCount { get; set; }
    }
}
