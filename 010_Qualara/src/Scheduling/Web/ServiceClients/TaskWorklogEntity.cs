/*
 * Entity form of a worklog that matches TaskWorklog, but holds the task as a CalendarTaskEntity
 * instead of a task id and adds created and updated modification info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay($$"""{{nameof(TaskWorklogEntity)}} {{nameof(Id)}}={{{nameof(Id)}}}""")]
public class TaskWorklogEntity
{
    public int BookedMinutes { get; set; }
    /// <summary>
    /// Both modification infos are nullable, so code that reads them must handle a missing value.
    /// </summary>
    public ModificationInfo? CreatedInfo { get; set; }
    public string? Description { get; set; }
    public int? EndTimeInMinutes { get; set; }
    public int? HourProductId { get; set; }
    public int Id { get; set; }
    public bool IsBooked { get; set; }
    public int? SplitFromWorklogId { get; set; }
    public int? StartTimeInMinutes { get; set; }
    public CalendarTaskEntity Task { get; set; } = null!;
    public int TimeSpentMinutes { get; set; }
    public ModificationInfo? UpdatedInfo { get; set; }
    public int UserId { get; set; }
    public DateTimeOffset WorklogDate { get; set; }
}
