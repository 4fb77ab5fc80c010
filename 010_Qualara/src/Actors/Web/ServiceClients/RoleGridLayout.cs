/*
 * A grid layout for one role. The constructor starts Columns as an empty list of actor grid
 * columns.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("RoleGridLayout Id={Id}")]
public class RoleGridLayout
{
	public RoleGridLayout()
	{
		Columns = new List<ActorGridColumn>();
	}

	public IList<ActorGridColumn> Columns { get; set; }

	public int Id { get; set; }

	public Role Role { get; set; }
}
