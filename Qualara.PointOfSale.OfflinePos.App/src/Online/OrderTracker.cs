namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// A timer under a sales order: who it belongs to, what it is for, when it was created,
/// started and completed, and the time tracked so far.
/// </summary>
public sealed record OrderTracker(
    int Id,
    int UserId,
    string User,
    string Description,
    string HourProduct,
    DateTimeOffset? CreatedAt,
    DateTimeOffset? StartedAt,
    DateTimeOffset? CompletedAt,
    bool IsStarted,
    bool IsCompleted,
    int TrackedSeconds = 0,
    DateTimeOffset? Since = null,
    int? TaskId = null,
    int SalesOrderId = 0)
{
    /// <summary>Accumulated TIME: booked time + (while running) time since the start anchor.</summary>
    public TimeSpan Elapsed(DateTimeOffset now)
        => TimeSpan.FromSeconds(TrackedSeconds)
         + (IsStarted && Since is { } s && now > s ? now - s : TimeSpan.Zero);

    /// <summary>Compact form for the running-banner.</summary>
    public RunningTracker AsRunning() => new(Id, IsStarted, TrackedSeconds, Since, TaskId, SalesOrderId, null);
}
