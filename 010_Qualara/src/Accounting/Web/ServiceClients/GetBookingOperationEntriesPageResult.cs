/*
 * Holds one page of financial entries plus an optional overall count and optional related actors.
 * The constructor sets Entries to an empty list, so a fresh result never starts with a null entry
 * list.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetBookingOperationEntriesPageResult : IPageResult<FinancialEntry>
    {
        public IReadOnlyList<FinancialEntryAppendixRelatedActor>? AppendixRelatedActors { get; set; }
        public int? OverallEntryCount { get; set; }
        public IList<FinancialEntry> Entries { get; set; }
        
        public GetBookingOperationEntriesPageResult()
        {
            Entries = new List<FinancialEntry>();
        }
    }
}
