/*
 * An update targeting CommunicationWorkflowType with a required list of service ids to remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveCommunicationWorkflowTypeServicesUpdate : IModelUpdateContract<CommunicationWorkflowType>
	{
		// Prop update
		public required System.Collections.Generic.IList<int> ServiceIdsToRemove { get; init; }
	}
}
