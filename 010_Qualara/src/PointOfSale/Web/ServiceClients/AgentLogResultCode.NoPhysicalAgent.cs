/*
 * Agent log outcome: success, agent not connected, or no physical agent.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum AgentLogResultCode
{
    Success = 1,
    AgentIsNotConnected = 2,
    NoPhysicalAgent = 3,
}
