namespace Qualara.PointOfSale.OfflinePos.Mobile.Tasks;

/// <summary>Die Aufgaben des Nutzers mit dem Zeitpunkt des Abrufs.</summary>
public sealed record MyTasks(IReadOnlyList<TaskView> Tasks, DateTimeOffset? FetchedAt);

/// <summary>Vorbedingung einer Aufgabe als optionale Status-Id.</summary>
public sealed record TaskPrecondition(int? StateId);

/// <summary>
/// Minutes is stored separately because start and end may be missing.
/// </summary>
public sealed record WorklogView(
    int Id, DateTimeOffset Date, int? StartMinutes, int? EndMinutes,
    int Minutes, string? Description, bool IsBooked);
