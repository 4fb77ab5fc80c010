using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Adds a list of worklogs to a task. Already existing worklogs are skipped.
/// The user's personal workday settings are used to calculate the start and end time of the worklogs.
/// The worklogs are created for one user only.
/// </summary>
public class CreateTaskWorklogsCommand : ICommand
{
    public required int TaskId { get; set; }

    public required int UserId { get; set; }

    /// <summary>
    /// All the existing worklogs of the user for the task are compared with the new worklogs.
    /// Worklogs with the same date and time are not added again.
    /// The existing worklogs are not changed or removed.
    /// </summary>
    public required IList<WorklogTime> Worklogs { get; set; }
}
