/*
 * Deletes a task by id and returns a DeleteTaskResult. The worklog confirmation is an Optional
 * flag that may be left absent.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class DeleteTaskCommand : ICommandWithResult<DeleteTaskResult>
{
    public required int EntityId { get; set; }

    public Optional<bool> IsDeletionWithWorklogsConfirmed { get; set; }
}
