/*
 * Holds one page of draft entries and an optional overall count, and Entries starts as an empty
 * list.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDraftEntriesPageResult : IPageResult<DraftEntry>
    {
        public int? OverallEntryCount { get; set; }
        public IList<DraftEntry> Entries { get; set; }
        
        public GetDraftEntriesPageResult()
        {
            Entries = new List<DraftEntry>();
        }
    }
}
