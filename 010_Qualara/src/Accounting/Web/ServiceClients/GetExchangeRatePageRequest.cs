/*
 * Page request over exchange rates with a sort list, required Offset and Count, and an optional
 * currency-id filter. The constructor gives SortInfo an empty list, so requests built without
 * sorting never carry null there.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetExchangeRatePageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// sorting
        /// </summary>
        public IList<ExchangeRateSortInfo> SortInfo { get; set; }

        /// <summary>
        /// offset
        /// </summary>
        public required int Offset { get; set; }

        public required int Count { get; set; }

        /// <summary>
        /// Optional-wrapped, unlike the required paging fields above it.
        /// </summary>
        public Optional<IList<int>> CurrencyIds { get; set; }

        /// <summary>
        /// Optional request to include the overall (total) entry count.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public GetExchangeRatePageRequest()
        {
            SortInfo = new List<ExchangeRateSortInfo>();
        }

    }
}
