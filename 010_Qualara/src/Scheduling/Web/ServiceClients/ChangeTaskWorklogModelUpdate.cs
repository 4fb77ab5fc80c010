using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Partial change of a worklog entry; only members that are set are applied.
/// </summary>
public class ChangeTaskWorklogModelUpdate : IModelUpdateContract<TaskWorklogEntity>
{
    public Optional<string> Description { get; set; }

    /// <summary>
    /// Start and end are minute counts; nullable so they can be cleared.
    /// </summary>
    public Optional<int?> EndTimeInMinutes { get; set; }

    public Optional<int?> HourProductId { get; set; }

    public Optional<bool> IsProcessed { get; set; }

    public Optional<int?> StartTimeInMinutes { get; set; }

    public Optional<int> TimeSpentMinutes { get; set; }

    /// <summary>
    /// On update, only the date part of the specified value is regarded.
    /// </summary>
    public Optional<DateTimeOffset> WorklogDate { get; set; }
}
