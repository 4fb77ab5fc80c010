/*
 * Creates a communication workflow for a required product instance and workflow type, with int as
 * result; ModelUpdates starts as an empty list of CommunicationWorkflow update contracts.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateCommunicationWorkflowCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
    {
        public required int CommunicationWorkflowTypeId { get; set; }

        public List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<CommunicationWorkflow>> ModelUpdates { get; set; }
            = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<CommunicationWorkflow>>();

        public required int ProductInstanceId { get; set; }
    }
}
