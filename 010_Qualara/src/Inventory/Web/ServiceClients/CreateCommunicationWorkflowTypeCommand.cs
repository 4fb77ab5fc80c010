/*
 * Creates a communication workflow type; display name, system name, enabled flag and approval
 * policy must be set in any initializer, ReportTagId may stay null, ModelUpdates starts empty, and
 * the declared result is int.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateCommunicationWorkflowTypeCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        public required bool IsEnabled { get; set; }

        public required CommunicationWorkflowMessageApprovalPolicy MessageApprovalPolicy { get; set; }

        public List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<CommunicationWorkflowType>> ModelUpdates { get; set; }
            = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<CommunicationWorkflowType>>();

        public int? ReportTagId { get; set; }

        public required string SystemName { get; set; }
    }
}
