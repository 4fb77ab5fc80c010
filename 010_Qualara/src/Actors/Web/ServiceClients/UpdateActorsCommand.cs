using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

/// <summary>
/// <see cref="ICommand"/> to update data for multiple actors.
/// The updates must all target different actors and must not have dependencies among them
/// in terms of parallel execution.
/// Use <see cref="UpdateActorCommand"/> and wait for the results to send further commands
/// if dependencies exist.
/// </summary>
public class UpdateActorsCommand : ICommandWithResult<Unit>
{
	/// <summary>
	/// Each entry must target a different actor, since the entries may run in parallel.
	/// </summary>
	public required List<UpdateActorCommand> UpdateActorCommands { get; set; }
}
