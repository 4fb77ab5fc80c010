/*
 * Implements IPageResult for stock entries. The constructor starts Entries empty, and
 * OverallEntryCount may be null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockEntryPagedResult : IPageResult<StockEntry>
    {
        public StockEntryPagedResult()
        {
            Entries = new List<StockEntry>();
        }

        public IList<StockEntry> Entries { get; set; }

        public int? OverallEntryCount { get; set; }
    }
}
