/*
 * A role system name together with related role system names. That list starts empty.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class RoleRelationsDescriptor
{
	public RoleRelationsDescriptor()
	{
		RelatedRoleSystemNames = new List<string>();
	}

	public IList<string>? RelatedRoleSystemNames { get; set; }

	public string SystemName { get; set; }
}
