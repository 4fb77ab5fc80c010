/*
 * Weekly recurrence rule for IRecurrenceSettings: a start, the chosen weekdays, an NthWeek number,
 * and a stop kind with a nullable occurrence count and a nullable stop date. The constructor
 * starts the weekday list empty, so days can be added right away.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Scheduling.Web.ServiceClients;

public class WeeklyRecurrenceSettings : IRecurrenceSettings
{
    public List<DayOfWeek> DaysOfWeek { get; set; }
    public int Id { get; set; }
    public int NthWeek { get; set; }
    public RecurrenceSettingsKind RecurrenceSettingsKind { get; set; }
    public DateTimeOffset RecurrenceStart { get; set; }
    public RecurrenceStopKind RecurrenceStopKind { get; set; }
    public int? StopRecurrenceAfterNOccurrences { get; set; }
    public DateTimeOffset? StopRecurrenceOn { get; set; }
    
    public WeeklyRecurrenceSettings()
    {
        DaysOfWeek = new List<DayOfWeek>();
    }
}
