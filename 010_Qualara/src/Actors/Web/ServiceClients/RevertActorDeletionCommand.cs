/*
 * A command with no declared result, naming by required id the actor whose deletion is reverted.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RevertActorDeletionCommand : ICommand
{
	public required int ActorId { get; set; }
}
