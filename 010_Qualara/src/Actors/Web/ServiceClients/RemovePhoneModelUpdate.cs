/*
 * An actor model update naming one actor phone entry by required id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients;

public class RemovePhoneModelUpdate : IModelUpdateContract<Actor>
{
	public required int ActorPhoneId { get; set; }
}
