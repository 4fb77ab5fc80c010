/*
 * Pages audit log entries for the product given by the required HostEntityId, with Offset and
 * Count required; At optionally narrows by a range of nullable timestamps.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAuditLogsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<Range<System.DateTimeOffset?>> At { get; set; }

        public required int Count { get; set; }

        public required int HostEntityId { get; set; }

        public bool? IncludeOverallEntryCount { get; set; }

        public required int Offset { get; set; }
    }
}
