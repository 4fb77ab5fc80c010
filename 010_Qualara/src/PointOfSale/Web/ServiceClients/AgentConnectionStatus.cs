/*
 * Connection states for an agent and its card terminal providers. Members take implicit values
 * from zero in declaration order, so Connected is the default, and reordering changes each
 * member's numeric value.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public enum AgentConnectionStatus
    {
        Connected,
        Disconnected,
        AgentWithoutSatSend,
        AgentWithoutTerminalConnection,
        StripeOk,
        StripeConnectionFailed,
        StripeReaderOffline,
        StripeReaderOutdated,
        WorldlineOk,
        WorldlineTerminalOffline,
        WorldlineUrlMissing,
        WorldlineConnectionFailed,
        WaitingForConnection
    }
}
