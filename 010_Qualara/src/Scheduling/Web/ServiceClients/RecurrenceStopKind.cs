namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents stop recurrence kinds.
/// </summary>
public enum RecurrenceStopKind
{
    /// <summary>
    /// No recurrence stop.
    /// </summary>
    NoRecurrenceStop = 0,

    /// <summary>
    /// Stop recurrence on a date.
    /// </summary>
    StopRecurrenceOnDate = 1,

    /// <summary>
    /// Stop recurrence after N occurrences.
    /// </summary>
    StopRecurrenceAfterNOccurrences = 2
}
