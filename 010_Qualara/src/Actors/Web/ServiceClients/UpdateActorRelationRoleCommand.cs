/*
 * Applies ActorRelationRole model updates to the relation role with the required EntityId.
 * ModelUpdates starts as an empty list, so only the id is needed at creation.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorRelationRoleCommand : ICommandWithResult<Unit>
{
	public UpdateActorRelationRoleCommand()
	{
		ModelUpdates = new List<IModelUpdateContract<ActorRelationRole>>();
	}

	public required int EntityId { get; set; }

	public List<IModelUpdateContract<ActorRelationRole>> ModelUpdates { get; set; }
}
