/*
 * A command naming one actor relation by required id. It implements ICommandWithResult with Unit
 * as its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveActorRelationCommand : ICommandWithResult<Unit>
{
	public required int ActorRelationId { get; set; }
}
