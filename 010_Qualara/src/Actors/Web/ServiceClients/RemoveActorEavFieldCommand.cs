/*
 * A command with no declared result that names, by required id, an actor EAV field to remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveActorEavFieldCommand : ICommand
{
	public required int FieldId { get; set; }
}
