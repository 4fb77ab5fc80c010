/*
 * An actor model update naming, by required id, a working-hours entry to remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveActorWorkingHoursModelUpdate : IModelUpdateContract<Actor>
{
	public required int Id { get; set; }
}
