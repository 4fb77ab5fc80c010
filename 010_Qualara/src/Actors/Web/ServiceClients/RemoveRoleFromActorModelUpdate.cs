/*
 * An actor model update naming, by required id, a role to take from the actor.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveRoleFromActorModelUpdate : IModelUpdateContract<Actor>
{
	public required int RoleId { get; set; }
}
