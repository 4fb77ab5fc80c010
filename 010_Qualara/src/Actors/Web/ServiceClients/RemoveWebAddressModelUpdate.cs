/*
 * An actor model update naming one web address by required id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemoveWebAddressModelUpdate : IModelUpdateContract<Actor>
{
	public required int WebAddressId { get; set; }
}
