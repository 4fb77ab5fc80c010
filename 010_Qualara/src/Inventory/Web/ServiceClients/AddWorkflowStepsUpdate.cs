/*
 * Adds workflow steps to a CommunicationWorkflowType; the required list must be set at creation.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddWorkflowStepsUpdate : IModelUpdateContract<CommunicationWorkflowType>
{
    public required IList<CommunicationWorkflowStep> WorkflowSteps { get; set; }
}
