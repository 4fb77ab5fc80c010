/*
 * Requests the stream of one agent log file, identified by FileName together with a required
 * RequestId.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetAgentLogFileStreamRequest : IRequest
    {
        public required string FileName { get; set; }
        public required string RequestId { get; set; }
    }
}
