using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Page of interest historic records that only supports paging and a total count.
    /// </summary>
    public class GetFinancialEntryInterestHistoricRecordsPageRequest: IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// offset
        /// </summary>
        public required int Offset { get; set; }

        /// <summary>
        /// Page size; Offset 0 with Count 30 returns the first 30 records.
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        /// Optional request to include the overall (total) entry count.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }
    }
}
