/*
 * Shapes one page of sales-price sync requisitions. Each entry pairs a requisition with a list of
 * OU ids, and the page result implements IPageResult with those entries and an optional total
 * count.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{

    public class SyncSalesPricesRequisitionPageEntry
    {
        public IList<int> OuIds { get; set; }
        public SyncSalesPricesRequisition Requisition { get; set; }

        public SyncSalesPricesRequisitionPageEntry()
        {
            OuIds = new List<int>();
        }
    }


    public class SyncSalesPricesRequisitionPageResult : IPageResult<SyncSalesPricesRequisitionPageEntry>
    {
        public IList<SyncSalesPricesRequisitionPageEntry> Entries { get; set; }
        /// <summary>
        /// The overall count of entries.
        /// </summary>
        public int? OverallEntryCount { get; set; }

        /// <summary>
        /// Entries starts empty, so a page with no rows has zero entries rather than null.
        /// OverallEntryCount stays null unless it is set.
        /// </summary>
        public SyncSalesPricesRequisitionPageResult()
        {
            Entries = new List<SyncSalesPricesRequisitionPageEntry>();
        }
    }
}
