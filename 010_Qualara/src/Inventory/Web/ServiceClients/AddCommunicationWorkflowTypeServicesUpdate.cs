/*
 * Carries the service sources to add to a CommunicationWorkflowType; because the list is required,
 * it must be set at creation.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddCommunicationWorkflowTypeServicesUpdate : IModelUpdateContract<CommunicationWorkflowType>
{
    public required IList<CommunicationWorkflowServiceSource> Services { get; set; }
}
