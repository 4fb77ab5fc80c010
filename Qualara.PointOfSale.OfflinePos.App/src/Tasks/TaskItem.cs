using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>
/// One row of the task list, decoupled from the generated kernel DTOs so the screen compiles
/// (and gets tested) independently of the HTTP layer.
/// </summary>
/// <param name="Id">Server task id; <c>0</c> for a task that was never fetched from the server
/// (look it up via <see cref="LocalId"/>).</param>
/// <param name="Title">The task title.</param>
/// <param name="Headline">The optional secondary title line.</param>
/// <param name="Description">The task body.</param>
/// <param name="TypeId">The task type id.</param>
/// <param name="TypeName">The task type label.</param>
/// <param name="Color">The colour of the task type.</param>
/// <param name="StateId">The current state id.</param>
/// <param name="StateName">The current state label.</param>
/// <param name="StateKind">The built-in kind of the state (drives done-ness).</param>
/// <param name="PriorityId">The priority id.</param>
/// <param name="PriorityName">The priority label.</param>
/// <param name="PriorityKind">The built-in kind of the priority.</param>
/// <param name="From">The start, or <c>null</c> for a task with no when.</param>
/// <param name="To">The end; <c>null</c> when it has no end.</param>
/// <param name="IsAllDay">Whether the task spans whole days.</param>
/// <param name="IsFloating">Whether the task is pinned to no particular time zone.</param>
/// <param name="Repeat">The recurrence.</param>
/// <param name="Assignees">The assignees.</param>
/// <param name="SalesOrderId">The linked sales order's id, or <c>null</c> when unlinked.</param>
/// <param name="SalesOrder">The linked sales order's label, or <c>null</c> when unlinked.</param>
/// <param name="Customer">The customer, or <c>null</c> when none is known.</param>
/// <param name="CreatedBy">The creating person's id.</param>
/// <param name="Fields">The field values, keyed by field id (empty when none).</param>
/// <param name="Attachments">The number of attachments the task has.</param>
/// <param name="LocalId">The row's client-generated local id, or <c>null</c> when it has none.</param>
public sealed record TaskItem(
    int Id,
    string Title,
    string? Headline,
    string? Description,
    int? TypeId,
    string? TypeName,
    string? Color,
    int? StateId,
    string? StateName,
    TaskStateKind StateKind,
    int? PriorityId,
    string? PriorityName,
    TaskPriorityKind? PriorityKind,
    DateTimeOffset? From,
    DateTimeOffset? To,
    bool IsAllDay,
    bool IsFloating,
    TaskRepeat? Repeat,
    IReadOnlyList<CalendarAssignee> Assignees,
    int? SalesOrderId,
    string? SalesOrder,
    string? Customer,
    int CreatedBy,
    IReadOnlyDictionary<string, string> Fields,
    int Attachments,
    Guid? LocalId = null)
{
    /// <summary>The customer's actor id, or <c>null</c> when unknown.</summary>
    public int? CustomerActorId { get; init; }

    /// <summary>The linked quote price's id, or <c>null</c> when unlinked.</summary>
    public int? QuoteId { get; init; }

    /// <summary>The linked quote price's label, or <c>null</c> when unlinked.</summary>
    public string? Quote { get; init; }

    /// <summary>When the task was created, or <c>null</c> when unknown.</summary>
    public DateTimeOffset? CreatedAt { get; init; }

    /// <summary>
    /// Whether the task has been finished, judged by its state's <em>kind</em>
    /// (<see cref="TaskStateKind"/>) rather than its label.
    /// </summary>
    public bool IsDone => StateKind == TaskStateKind.Done;

    /// <summary>
    /// Whether the task sits on a timed slot of the day. A task with no <see cref="From"/>, spanning
    /// whole days (<see cref="IsAllDay"/>) or with no fixed zone (<see cref="IsFloating"/>) gets none.
    /// </summary>
    public bool IsTimed => From is not null && !IsAllDay && !IsFloating;

    /// <summary>
    /// The day the task starts on (its <see cref="From"/>'s date on the local clock), or <c>null</c>
    /// when there's no when.
    /// </summary>
    public DateOnly? Day => From is { } from ? DateOnly.FromDateTime(from.LocalDateTime) : null;
}
