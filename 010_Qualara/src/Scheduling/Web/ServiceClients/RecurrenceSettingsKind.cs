namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents types of recurrence.
/// </summary>
public enum RecurrenceSettingsKind
{
    /// <summary>
    /// The undefined.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// The daily.
    /// </summary>
    Daily = 1,

    /// <summary>
    /// The weekly.
    /// </summary>
    Weekly = 2,

    /// <summary>
    /// The monthly.
    /// </summary>
    Monthly = 3,

    /// <summary>
    /// The yearly.
    /// </summary>
    Yearly = 4
}
