/*
 * Holds one page of cost price adjustment entries under IPageResult, with a nullable overall entry
 * count.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockEntryCostPriceAdjustmentPagedResult : IPageResult<StockEntryCostPriceAdjustmentPageEntry>
    {
        public StockEntryCostPriceAdjustmentPagedResult()
        {
            // Starts empty, so a new page can be added to without a null check.
            Entries = new List<StockEntryCostPriceAdjustmentPageEntry>();
        }

        public IList<StockEntryCostPriceAdjustmentPageEntry> Entries { get; set; }

        public int? OverallEntryCount { get; set; }
    }
}
