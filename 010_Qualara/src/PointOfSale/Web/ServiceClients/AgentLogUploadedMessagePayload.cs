/*
 * Push message payload announcing an uploaded agent log file for a given request id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentLogUploadedMessagePayload : IPushMessagePayload
    {
        public string FileName { get; set; }
        public string RequestId { get; set; }
    }
}
