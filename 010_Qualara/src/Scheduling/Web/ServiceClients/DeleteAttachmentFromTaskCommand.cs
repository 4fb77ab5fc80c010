/*
 * Removes a media item from a task and returns Unit. The task is addressed by a TaskReference, the
 * result type of CreateTaskCommand and CloneTaskCommand.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

public class DeleteAttachmentFromTaskCommand
    : ICommandWithResult<Unit>, IMayDependOnInputCommand<TaskReference>
{
    public required int MediaItemId { get; set; }

    public required TaskReference TaskReference { get; set; }
}
