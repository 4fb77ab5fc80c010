/*
 * Command that archives one task type and is answered with a TaskTypeArchiveResultCode.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class ArchiveTaskTypeCommand : ICommandWithResult<TaskTypeArchiveResultCode>
    {
        public required int TaskTypeId { get; set; }
    }
}
