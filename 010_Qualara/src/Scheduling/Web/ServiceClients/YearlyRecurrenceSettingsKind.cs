namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents the types of yearly recurrence.
/// </summary>
public enum YearlyRecurrenceSettingsKind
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
    /// The day of month.
    /// </summary>
    DayOfMonth = 2
}
