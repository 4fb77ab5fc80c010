/*
 * Applies ActorGroup model updates, such as UpdateActorGroupModelUpdate, to the group with the
 * required EntityId. ModelUpdates starts as an empty list.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorGroupCommand : ICommandWithResult<Unit>
{
	public UpdateActorGroupCommand()
	{
		ModelUpdates = new List<IModelUpdateContract<ActorGroup>>();
	}

	public required int EntityId { get; set; }

	public List<IModelUpdateContract<ActorGroup>> ModelUpdates { get; set; }
}
