namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents the types of monthly recurrence.
/// </summary>
public enum MonthlyRecurrenceSettingsKind
{
    /// <summary>
    /// The undefined.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// The day.
    /// </summary>
    Day = 1,

    /// <summary>
    /// The day of week.
    /// </summary>
    DayOfWeek = 2
}
