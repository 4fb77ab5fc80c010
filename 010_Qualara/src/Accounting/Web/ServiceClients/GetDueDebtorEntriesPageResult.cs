/*
 * Holds one page of due debtor entry models and an optional overall count, and Entries starts as
 * an empty list.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDueDebtorEntriesPageResult : IPageResult<DueDebtorEntriesModel> 
    {
        public int? OverallEntryCount { get; set; }
        public IList<DueDebtorEntriesModel> Entries { get; set; }
        
        public GetDueDebtorEntriesPageResult()
        {
            Entries = new List<DueDebtorEntriesModel>();
        }
    }
}
