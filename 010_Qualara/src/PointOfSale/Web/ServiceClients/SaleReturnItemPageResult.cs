/*
 * One page of returned-line entries, plus an optional total count across all pages.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleReturnItemPageResult : IPageResult<SaleReturnItemPageEntry> {
        public IList<SaleReturnItemPageEntry> Entries { get; set; }
        public int? OverallEntryCount { get; set; }

        /// <summary>
        /// Entries starts as an empty list, so an empty page can be iterated without a null check.
        /// OverallEntryCount stays null unless it is set.
        /// </summary>
        public SaleReturnItemPageResult() {
            Entries = new List<SaleReturnItemPageEntry>();
        }
    }
}
