/*
 * An actor model update naming several emails by id. The list itself is required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveEmailsUpdate : IModelUpdateContract<Actor>
{
	public required List<int> EmailIds { get; set; }
}
