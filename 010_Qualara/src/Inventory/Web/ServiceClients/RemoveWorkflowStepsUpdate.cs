/*
 * An update targeting CommunicationWorkflowType with a required list of step ids.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveWorkflowStepsUpdate : IModelUpdateContract<CommunicationWorkflowType>
	{
		// Prop update
		public required System.Collections.Generic.IList<int> StepsToRemoveIds { get; init; }
	}
}
