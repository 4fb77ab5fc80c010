/*
 * A command with no declared result. Both EntityId and the ActorGridColumn update list must be
 * given.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorGridColumnCommand : ICommand
{
	public required int EntityId { get; set; }

	public required IList<IModelUpdateContract<ActorGridColumn>> ModelUpdates { get; set; }
}
