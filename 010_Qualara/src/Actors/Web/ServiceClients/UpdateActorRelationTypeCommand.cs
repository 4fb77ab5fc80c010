/*
 * Applies ActorRelationType model updates to the relation type with the required EntityId.
 * ModelUpdates starts as an empty list, so only the id is needed at creation.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorRelationTypeCommand : ICommandWithResult<Unit>
{
	public UpdateActorRelationTypeCommand()
	{
		ModelUpdates = new List<IModelUpdateContract<ActorRelationType>>();
	}

	public required int EntityId { get; set; }

	public List<IModelUpdateContract<ActorRelationType>> ModelUpdates { get; set; }
}
