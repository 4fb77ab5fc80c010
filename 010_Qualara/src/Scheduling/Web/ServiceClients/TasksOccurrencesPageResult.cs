/*
 * One page of task occurrences together with a list of tasks; both lists start empty and the
 * overall count is nullable.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TasksOccurrencesPageResult
{
    public TasksOccurrencesPageResult()
    {
        Occurrences = new List<CalendarTaskOccurrence>();
        Tasks = new List<CalendarTask>();
    }
    
    public List<CalendarTaskOccurrence> Occurrences { get; set; }
    public int? OverallEntryCount { get; set; }
    public List<CalendarTask> Tasks { get; set; }
}
