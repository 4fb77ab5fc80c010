namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Represents the types of week in month.
/// </summary>
public enum RecurrenceDayNumberInMonthKind
{
    /// <summary>
    /// The undefined.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// The first.
    /// </summary>
    First = 1,

    /// <summary>
    /// The second.
    /// </summary>
    Second = 2,

    /// <summary>
    /// The third.
    /// </summary>
    Third = 3,

    /// <summary>
    /// The fourth.
    /// </summary>
    Fourth = 4,

    /// <summary>
    /// The last.
    /// </summary>
    Last = 5
}
