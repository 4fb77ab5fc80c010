/*
 * Creates one worklog for a task and returns an int. The task, time spent and date are required;
 * the user, hour product, description and start and end minutes are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class CreateTaskWorklogCommand : ICommandWithResult<int>
{
    public CreateTaskWorklogCommand()
    {
        ModelUpdates = [];
    }

    public Optional<string> Description { get; set; }

    /// <summary>
    /// Start and end minutes are Optional&lt;int&gt; here, while ChangeTaskWorklogModelUpdate wraps
    /// int?, so a null time can be expressed only on change.
    /// </summary>
    public Optional<int> EndTimeInMinutes { get; set; }

    public Optional<int> HourProductId { get; set; }

    public List<IModelUpdateContract<TaskWorklogEntity>> ModelUpdates { get; set; }

    public Optional<int> StartTimeInMinutes { get; set; }

    public required int TaskId { get; set; }

    public required int TimeSpentMinutes { get; set; }

    public Optional<int> UserId { get; set; }

    /// <summary>
    /// Time is ignored here
    /// </summary>
    public required DateTimeOffset WorklogDate { get; set; }
}
