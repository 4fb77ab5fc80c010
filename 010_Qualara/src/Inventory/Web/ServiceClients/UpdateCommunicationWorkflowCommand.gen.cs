/*
 * Defines a batch command that applies a list of model updates to one communication workflow,
 * chosen by EntityId, and returns Unit. The list starts empty and callers append to it.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UpdateCommunicationWorkflowCommand : ICommandWithResult<Unit>
	{
		public required int EntityId { get; set; }

		public List<IModelUpdateContract<CommunicationWorkflow>> ModelUpdates { get; set; }

		public UpdateCommunicationWorkflowCommand()
		{
			ModelUpdates = new List<IModelUpdateContract<CommunicationWorkflow>>();
		}
	}
}
