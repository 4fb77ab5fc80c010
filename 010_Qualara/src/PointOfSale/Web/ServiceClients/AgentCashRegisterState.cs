/*
 * Whether an agent's cash register exists, isn't defined or doesn't exist.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum AgentCashRegisterState
{
    Exists = 1,
    NotDefined = 2,
    NotExists = 3,
}
