/*
 * Agent popup notification severity, Info or Error; 0 is neither.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum AgentPopupNotificationType
{
    Info = 1,
    Error = 2,
}
