/*
 * Combines an adjustment record with the adjusted stock entry and its source entry under one id.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockEntryCostPriceAdjustmentPageEntry
    {
        public StockEntryCostPriceAdjustmentRecord Adjustment { get; set; } = default!;

        public int Id { get; set; }

        public StockEntry SourceEntry { get; set; } = default!;

        public StockEntry StockEntry { get; set; } = default!;
    }
}
