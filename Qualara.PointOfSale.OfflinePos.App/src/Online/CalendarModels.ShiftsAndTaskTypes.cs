/*
 * Immutable records describe calendar people, per-date shifts, task states and task types, each
 * type carrying its own state list.
 */
using Qualara.Scheduling.Web.ServiceClients;
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record CalendarPerson(int UserId, string Name);
/// <summary>
/// Start, end and norm minutes are nullable, so a shift may lack any of them.
/// </summary>
public sealed record CalendarShift(int UserId, DateOnly Date, int? StartMinutes, int? EndMinutes, int? NormMinutes);
public sealed record CalendarState(int Id, string Name, TaskStateKind Kind);
public sealed record CalendarTaskType(
    int Id, string Name, string? Color, int? ExpectedMinutes, int? AssigneeTypeId,
    IReadOnlyList<CalendarState> States, bool IsStateRequired);
