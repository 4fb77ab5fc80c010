/*
 * Unit-result command with three optional criteria: product instance ids, a scheduled date range
 * with nullable bounds, and workflow type ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public class ApproveAllEnqueuedMessagesCommand : ICommandWithResult<Unit>
{
    public Optional<IList<int>> ProductInstanceIds { get; set; }
    public Optional<Range<DateTimeOffset?>> ScheduledDate { get; set; }
    public Optional<IList<int>> WorkflowTypeIds { get; set; }
}
