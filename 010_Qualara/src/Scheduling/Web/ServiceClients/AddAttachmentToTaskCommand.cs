/*
 * Command data that links a media item id to a referenced task and returns an int result.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class AddAttachmentToTaskCommand : ICommandWithResult<int>, IMayDependOnInputCommand<TaskReference>
    {
        public required int MediaItemId { get; set; }

        public required TaskReference TaskReference { get; set; }
    }
}
