using Qualara.PointOfSale.OfflinePos.App.Online;

namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>
/// The offline task change decoded from or written to a journal payload. Init-only, like
/// journal entries: a changed value is a new instance, not a mutation.
/// </summary>
public sealed record TaskChange
{
    /// <summary>The Sapera task to change; null for a create.</summary>
    public int? TaskId { get; init; }

    /// <summary>Stable across retries so a retried create can be recognised.</summary>
    public Guid LocalId { get; init; }

    /// <summary>The task type chosen for a create; null for an edit.</summary>
    public int? TypeId { get; init; }

    /// <summary>Title for a create; null for an edit leaves the title untouched.</summary>
    public string? Title { get; init; }

    /// <summary>The board headline; null for an edit leaves it untouched.</summary>
    public string? Headline { get; init; }

    /// <summary>The board description; null for an edit leaves it untouched.</summary>
    public string? Description { get; init; }

    /// <summary>Whether this change carries the schedule below at all.</summary>
    public bool SetSchedule { get; init; }

    /// <summary>The local start of the agreed time zone.</summary>
    public DateTimeOffset? From { get; init; }

    /// <summary>The local end of the agreed time zone.</summary>
    public DateTimeOffset? To { get; init; }

    /// <summary>Whether the task lasts all day.</summary>
    public bool? IsAllDay { get; init; }

    /// <summary>Whether the task floats.</summary>
    public bool? IsFloating { get; init; }

    /// <summary>The priority to set.</summary>
    public int? PriorityId { get; init; }

    /// <summary>The state to set.</summary>
    public int? StateId { get; init; }

    /// <summary>The colour to set.</summary>
    public string? Color { get; init; }

    /// <summary>The repetition to set.</summary>
    public TaskRepeat Repeat { get; init; }

    /// <summary>The assignees to add.</summary>
    public IReadOnlyList<CalendarAssignee>? AddAssignees { get; init; }

    /// <summary>The assignees to remove.</summary>
    public IReadOnlyList<CalendarAssignee>? RemoveAssignees { get; init; }

    /// <summary>The field values to write, by field name.</summary>
    public IReadOnlyDictionary<string, string>? Fields { get; init; }

    /// <summary>Whether this change carries the customer link below at all.</summary>
    public bool SetCustomer { get; init; }

    /// <summary>The customer actor to link.</summary>
    public int? CustomerActorId { get; init; }

    /// <summary>The customer name alongside the actor id.</summary>
    public string? CustomerName { get; init; }

    /// <summary>The sales-order quote a create attaches the new task to; null on an edit.</summary>
    public int? QuoteId { get; init; }

    /// <summary>The id the server assigned to a create that has since synced; null until then.</summary>
    public int? CreatedTaskId { get; init; }

    /// <summary>Initializes a new one with a fresh <see cref="LocalId"/>.</summary>
    public TaskChange() => LocalId = Guid.NewGuid();
}
