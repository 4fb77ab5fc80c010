/*
 * Pairs a role name with one permission part string.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class RolePermissionDescriptor
{
	public string PermissionPart { get; set; }

	public string RoleName { get; set; }
}
