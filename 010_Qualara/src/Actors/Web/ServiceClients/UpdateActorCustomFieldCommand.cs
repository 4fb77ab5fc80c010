/*
 * Applies IDataField model updates to the custom field with the required EntityId. The constructor
 * starts ModelUpdates empty, so adding updates needs no list of the caller's own.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class UpdateActorCustomFieldCommand : ICommandWithResult<Unit>
{
	public UpdateActorCustomFieldCommand()
	{
		ModelUpdates = new List<IModelUpdateContract<IDataField>>();
	}

	public required int EntityId { get; set; }

	public List<IModelUpdateContract<IDataField>> ModelUpdates { get; set; }
}
