/*
 * Describes one page of currencies with a required Count and Offset, an optional search pattern
 * and a list of sort criteria.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetCurrencyPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public required int Offset { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public Optional<string> SearchPattern { get; set; }
        public IList<CurrencySortInfo> SortInfo { get; set; }

        public GetCurrencyPageRequest()
        {
            // SortInfo starts empty rather than null, so a request built without sorting still
            // holds a list.
            SortInfo = new List<CurrencySortInfo>();
        }
    }
}
