/*
 * Defines a batch command that applies a list of model updates to one inventory attachment, chosen
 * by EntityId, and returns Unit. The list starts empty and callers append to it.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UpdateInventoryAttachmentCommand : ICommandWithResult<Unit>
	{
		public required int EntityId { get; set; }

		public List<IModelUpdateContract<InventoryAttachment>> ModelUpdates { get; set; }

		public UpdateInventoryAttachmentCommand()
		{
			ModelUpdates = new List<IModelUpdateContract<InventoryAttachment>>();
		}
	}
}
