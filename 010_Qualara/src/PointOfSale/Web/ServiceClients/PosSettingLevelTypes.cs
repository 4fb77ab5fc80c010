/*
 * Setting level names for the agent profile and agent workstation levels.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosSettingLevelTypes
	{
		public const string AgentProfileLevel = "PosAgentProfile";
		public const string AgentWorkstationLevel = "PosAgentWorkstation";
	}
}
