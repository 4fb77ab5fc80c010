/*
 * Carries Actor model updates, such as the Remove and Set updates nearby, for the actor with the
 * required EntityId. ModelUpdates starts empty.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorCommand : ICommandWithResult<Unit>
{
	public UpdateActorCommand()
	{
		ModelUpdates = new List<IModelUpdateContract<Actor>>();
	}

	public required int EntityId { get; set; }

	public List<IModelUpdateContract<Actor>> ModelUpdates { get; set; }
}
