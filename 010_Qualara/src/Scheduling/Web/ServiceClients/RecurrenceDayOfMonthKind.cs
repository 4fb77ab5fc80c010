namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents the types of day in month.
/// </summary>
public enum RecurrenceDayOfMonthKind
{
    /// <summary>
    /// The undefined.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// The monday.
    /// </summary>
    Monday = 1,

    /// <summary>
    /// The tuesday.
    /// </summary>
    Tuesday = 2,

    /// <summary>
    /// The wednesday.
    /// </summary>
    Wednesday = 3,

    /// <summary>
    /// The thursday.
    /// </summary>
    Thursday = 4,

    /// <summary>
    /// The friday.
    /// </summary>
    Friday = 5,

    /// <summary>
    /// The saturday.
    /// </summary>
    Saturday = 6,

    /// <summary>
    /// The sunday.
    /// </summary>
    Sunday = 7,

    /// <summary>
    /// The day.
    /// </summary>
    Day = 8,

    /// <summary>
    /// The week day.
    /// </summary>
    WeekDay = 9,

    /// <summary>
    /// The week end day.
    /// </summary>
    WeekEndDay = 10
}
