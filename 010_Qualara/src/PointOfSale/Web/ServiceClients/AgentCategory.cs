/*
 * Setting keys for the point-of-sale agent app. Every value starts with Pos, and InstallationId
 * and Name differ further from their member names, so look up stored settings by the string, not
 * by the member.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class AgentCategory
{
    public const string AgentCommandLine = "PosAgentCommandLine";
    public const string AgentId = "PosAgentId";
    public const string CashRegisterId = "PosCashRegisterId";
    public const string InstallationId = "PosAgentInstallationId";
    public const string IsLocalAndroidProfile = "PosIsLocalAndroidProfile";
    public const string Name = "PosAgentApp";
    public const string ProfileUniqueId = "PosProfileUniqueId";
    public const string UseAndroidApiForReports = "PosUseAndroidApiForReports";
}
