using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Page of financial period parts with optional sorting.
    /// </summary>
    public class GetFinancialPeriodPartsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// sorting
        /// </summary>
        public IList<FinancialPeriodPartSortInfo> SortInfo { get; set; }

        /// <summary>
        /// offset
        /// </summary>
        public required int Offset { get; set; }

        /// <summary>
        /// Page size; Offset 20 with Count 20 returns parts 21 to 40.
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        /// Optional request to include the overall (total) entry count.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        /// <summary>
        /// Defaults to an empty sort list so it is never null.
        /// </summary>
        public GetFinancialPeriodPartsPageRequest()
        {
            SortInfo = new List<FinancialPeriodPartSortInfo>();
        }

    }
}
