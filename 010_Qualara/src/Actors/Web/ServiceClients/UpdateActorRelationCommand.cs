/*
 * Applies ActorRelation model updates to the relation with the required EntityId. The constructor
 * starts ModelUpdates empty, so only the id must be set at creation.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorRelationCommand : ICommandWithResult<Unit>
{
	public UpdateActorRelationCommand()
	{
		ModelUpdates = new List<IModelUpdateContract<ActorRelation>>();
	}

	public required int EntityId { get; set; }

	public List<IModelUpdateContract<ActorRelation>> ModelUpdates { get; set; }
}
