/*
 * Applies ActorAttachmentType model updates to the entity named by the required EntityId.
 * ModelUpdates starts as an empty list, so only EntityId must be given at creation.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorAttachmentTypeCommand : ICommandWithResult<Unit>
{
	public UpdateActorAttachmentTypeCommand()
	{
		ModelUpdates = new List<IModelUpdateContract<ActorAttachmentType>>();
	}

	public required int EntityId { get; set; }

	public List<IModelUpdateContract<ActorAttachmentType>> ModelUpdates { get; set; }
}
