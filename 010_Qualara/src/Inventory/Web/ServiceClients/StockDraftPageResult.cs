/*
 * Implements IPageResult for stock drafts. The constructor starts Entries as an empty list, and
 * OverallEntryCount may be null.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockDraftPageResult : IPageResult<StockDraft>
    {
        public StockDraftPageResult()
        {
            Entries = new List<StockDraft>();
        }

        public IList<StockDraft> Entries { get; set; }

        public int? OverallEntryCount { get; set; }
    }
}
