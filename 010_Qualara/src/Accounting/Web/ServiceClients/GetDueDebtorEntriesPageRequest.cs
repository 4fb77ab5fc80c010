/*
 * Describes one page of due debtor entries with a required Count and Offset, an optional
 * DueDebtorEntriesFilter, optional include and exclude id lists, and a list of sort criteria.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDueDebtorEntriesPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public required int Offset { get; set; }
        public Optional<DueDebtorEntriesFilter> Filter { get; set; }
        public Optional<IReadOnlyList<int>> IdsToExclude { get; set; }
        public Optional<IReadOnlyList<int>> IdsToInclude { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public IList<DueDebtorEntriesSortInfo> SortInfo { get; set; }
    
        public GetDueDebtorEntriesPageRequest()
        {
            // SortInfo starts empty rather than null, so a request without sorting still holds a
            // list.
            SortInfo = new List<DueDebtorEntriesSortInfo>();
        }
    }
}
