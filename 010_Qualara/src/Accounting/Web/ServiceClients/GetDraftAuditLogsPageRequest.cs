/*
 * Describes one page of draft audit logs for the required HostEntityId, optionally narrowed to a
 * time range in At.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetDraftAuditLogsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public required int Offset { get; set; }
        public Optional<Range<DateTimeOffset?>> At { get; set; }
        public required int HostEntityId { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
    }
}
