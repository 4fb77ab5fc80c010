namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Lightweight timer slice for the running-banner: id + sales-order + accumulated seconds.</summary>
public sealed record RunningTracker(
    int Id,
    bool IsStarted,
    int TrackedSeconds,
    DateTimeOffset? Since,
    int? TaskId,
    int? SalesOrderId,
    string? SalesOrder)
{
    /// <summary>
    /// Time before Since is not counted, so a clock behind Since adds zero; e.g. 90 tracked seconds
    /// plus 30 since start gives 2 minutes.
    /// </summary>
    public TimeSpan Elapsed(DateTimeOffset now)
        => TimeSpan.FromSeconds(TrackedSeconds)
         + (IsStarted && Since is { } s && now > s ? now - s : TimeSpan.Zero);
}
