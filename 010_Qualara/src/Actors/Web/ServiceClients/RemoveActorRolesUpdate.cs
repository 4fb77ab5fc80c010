/*
 * An actor model update carrying the system names of the roles to remove. The list is required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveActorRolesUpdate : IModelUpdateContract<Actor>
{
	public required IList<string> RoleSystemNames { get; set; }
}
