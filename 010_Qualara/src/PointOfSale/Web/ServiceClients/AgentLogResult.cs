/*
 * Result of requesting agent logs: a request id and a result code.
 */
using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentLogResult
    {
        public string RequestId { get; set; }
        public AgentLogResultCode ResultCode { get; set; }
    }
}
