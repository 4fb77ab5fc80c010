/*
 * Setting level keys whose values carry a Pos prefix that the member names lack.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventorySettingLevelTypes
{
    public const string AgentProfileLevel = "PosAgentProfile";
    public const string AgentWorkstationLevel = "PosAgentWorkstation";
}
