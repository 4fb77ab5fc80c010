/*
 * Holds the login security kind and whether IP filtering is disabled system-wide.
 */
namespace Qualara.Security.Web.ServiceClients;

public class LoginSecuritySettings
{
	public bool IsIpFilterDisabledSystemWide { get; set; }

	public LoginSecurityKind LoginSecurityKind { get; set; }		
}
