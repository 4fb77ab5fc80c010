/*
 * Applies a list of AddressType model updates to the entity with the required id. The constructor
 * starts ModelUpdates empty, so callers set only EntityId and then add updates.
 */
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorAddressTypeCommand : ICommandWithResult<Unit>
{
	public UpdateActorAddressTypeCommand()
	{
		ModelUpdates = new List<IModelUpdateContract<AddressType>>();
	}

	public required int EntityId { get; set; }

	public List<IModelUpdateContract<AddressType>> ModelUpdates { get; set; }
}
