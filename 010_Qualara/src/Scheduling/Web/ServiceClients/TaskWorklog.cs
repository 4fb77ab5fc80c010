/*
 * Time a user logged on a task for a date: minutes spent and minutes booked, a booked flag,
 * optional start and end times in minutes, an optional hour product, and the id of the worklog it
 * was split from.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskWorklog
{
    public int BookedMinutes { get; set; }
    public string? Description { get; set; }
    public int? EndTimeInMinutes { get; set; }
    public int? HourProductId { get; set; }
    public int Id { get; set; }
    public bool IsBooked { get; set; }
    public int? SplitFromWorklogId { get; set; }
    public int? StartTimeInMinutes { get; set; }
    public int TaskId { get; set; }
    public int TimeSpentMinutes { get; set; }
    public int UserId { get; set; }
    public DateTimeOffset WorklogDate { get; set; }
}
