using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// One thing on the planning calendar for a given day.
/// </summary>
public sealed record CalendarItem(
    int TaskId,
    DateTimeOffset OccurrenceDate,
    string Title,
    string Headline,
    string Description,
    DateTimeOffset? From,
    DateTimeOffset? To,
    bool IsAllDay,
    bool IsFloating,
    bool IsRecurring,
    string Color,
    int? StateId,
    string StateName,
    TaskStateKind StateKind,
    int? TypeId,
    string TypeName,
    int? ExpectedMinutes,
    int? AssigneeTypeId,
    IReadOnlyList<CalendarAssignee> Assignees,
    int? SalesOrderId,
    string SalesOrder,
    string Customer,
    bool IsBlocked = false,
    string Reference = null,
    bool IsTimerRunning = false,
    int? IconMediaItemId = null)
{
    /// <summary>
    /// Whether the task has a start time of its own and is neither a whole-day nor a floating task.
    /// </summary>
    public bool IsTimed => From is not null && !IsAllDay && !IsFloating;

    /// <summary>
    /// How long the task is expected to take, from its time block, else the estimated minutes, else an hour.
    /// </summary>
    public int Minutes => (From, To) switch
    {
        (DateTimeOffset from, DateTimeOffset to) when to > from => (int)(to - from).TotalMinutes,
        _ => ExpectedMinutes ?? 60
    };

    /// <summary>
    /// Whether the task carries a title of its own, apart from the headline.
    /// </summary>
    public bool HasOwnTitle =>
        !string.IsNullOrWhiteSpace(Title) && Title != Headline
                                               // A task on a sales order is headlined by the order (and the work it says to be done), so
                                               // its "Title" is just a default name for the task – "Hovedopgave", the head task – rather
                                               // than something the person chose. Don't show it a second time.
                                           && !(SalesOrderId is not null && Title == "Hovedopgave");

    /// <summary>
    /// Whether the task is for a person: one of its assignees is them, or, when no person is given
    /// (zero), it has no assignees at all.
    /// </summary>
    public bool IsAssignedTo(int userId) => userId != 0
        ? Assignees.Any(it => it.UserId == userId)
        : Assignees.Count == 0;

    /// <summary>
    /// The coloured pill on a row: the first letter of the state the task is in. Nothing when it has
    /// no state.
    /// </summary>
    public string StateLetter => string.IsNullOrWhiteSpace(StateName) ? "" : StateName.Trim()[..1].ToUpperInvariant();
}

/// <summary>
/// A period of the calendar, with the people and shifts behind the rows.
/// </summary>
/// <param name="Items">The tasks in the range.</param>
/// <param name="Shifts">The people's shifts in the range.</param>
/// <param name="LoggedMinutes">Time already logged, keyed by person and day.</param>
/// <param name="FetchedAt">When it was made.</param>
/// <param name="IsOffline">Whether it's the copy on the device rather than a fresh one.</param>
public sealed record CalendarPeriod(
    IReadOnlyList<CalendarItem> Items,
    IReadOnlyList<CalendarShift> Shifts,
    IReadOnlyDictionary<string, int> LoggedMinutes,
    DateTimeOffset FetchedAt,
    bool IsOffline)
{
    /// <summary>
    /// The shift a person is on for a day, if any.
    /// </summary>
    public CalendarShift Shift(int userId, DateOnly date) =>
        Shifts.FirstOrDefault(it => it.UserId == userId && it.Date == date);

    /// <summary>
    /// The minutes already logged for a person on a day, or zero.
    /// </summary>
    public int Logged(int userId, DateOnly date) => LoggedMinutes.GetValueOrDefault(LoggedKey(userId, date));

    /// <summary>
    /// The key a person-day's logged minutes are stored under.
    /// </summary>
    public static string LoggedKey(int userId, DateOnly date) => $"{userId}:{date:yyyy-MM-dd}";
}
