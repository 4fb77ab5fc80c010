/*
 * Agent connection state; AlreadyConnected is kept separate from Connected.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum AgentConnectionStatus
{
    Connected = 1,
    Disconnected = 2,
    AlreadyConnected = 3,
}
