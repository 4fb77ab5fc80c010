using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Page of exchange rate audit logs for one host entity, optionally limited by time.
    /// </summary>
    public class GetExchangeRateAuditLogsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int HostEntityId { get; set; }
        /// <summary>
        /// Nullable bounds let the time window stay open on either side.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> At { get; set; }

        /// <summary>
        /// offset
        /// </summary>
        public required int Offset { get; set; }

        /// <summary>
        /// Page size; Offset 10 with Count 10 returns the second page of ten.
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        /// Optional request to include the overall (total) entry count.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }
    }
}
