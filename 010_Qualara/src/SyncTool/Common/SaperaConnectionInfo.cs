/*
 * A plain holder of five nullable string fields for connection settings, with no behavior.
 */
namespace SyncTool.Common;

public class SaperaConnectionInfo
{
    public string? OrganizationalUnit;
    public string? SaperaPassword;
    public string? SaperaTenantDomain;
    public string? SaperaToken;
    public string? SaperaUser;
}
