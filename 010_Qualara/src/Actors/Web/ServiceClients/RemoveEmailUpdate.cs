/*
 * An actor model update naming one email, by required id, for removal.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveEmailUpdate : IModelUpdateContract<Actor>
{
	public required int EmailId { get; set; }
}
