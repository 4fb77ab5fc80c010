/*
 * Applies ActorAttachment model updates to the entity named by the required EntityId. ModelUpdates
 * starts as an empty list, so only EntityId must be set when the command is created.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorAttachmentCommand : ICommandWithResult<Unit>
{
	public UpdateActorAttachmentCommand()
	{
		ModelUpdates = new List<IModelUpdateContract<ActorAttachment>>();
	}

	public required int EntityId { get; set; }

	public List<IModelUpdateContract<ActorAttachment>> ModelUpdates { get; set; }
}
