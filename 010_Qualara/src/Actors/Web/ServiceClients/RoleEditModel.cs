/*
 * Edit data for a role. EntityResources starts empty, while Entity and LayoutRole may be null.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class RoleEditModel
{
	public Role? Entity { get; set; }

	public List<RoleResource> EntityResources { get; set; } = new List<RoleResource>();

	public int Id { get; set; }

	public LayoutRole? LayoutRole { get; set; }
}
