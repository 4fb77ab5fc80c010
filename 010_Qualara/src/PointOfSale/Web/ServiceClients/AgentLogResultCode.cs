/*
 * Outcomes of an agent log request; Ok is zero and therefore the default.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public enum AgentLogResultCode
    {
        Ok,
        NoAgentRegistered,
        MissingInstallationId,
        AgentLogsAreNotAvailable,
        ServerProcessingError
    }
}
