/*
 * Loads one day's worked time for the logged-in user. On refresh it asks the server for that day's
 * summary, flattens the sales-order entries and the general tasks into DayEntry records, and
 * stores them as JSON in the local cache, keyed by date. Every call then answers from that cache,
 * so a refresh skipped by an OfflineException still returns the last stored copy with its fetch
 * time.
 */
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using System.Text.Json;
using Qualara.Core.Contract.Api;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Mobile.MyDay;

public sealed record DayView(DateTime Date, IReadOnlyList<DayEntry> Entries)
{
    /// <summary>
    /// The day total is the sum over entries, each of which sums its own worklogs; for example,
    /// entries of 30 and 45 minutes give 75.
    /// </summary>
    public int Minutes => Entries.Sum(it => it.Minutes);
}
/// <summary>
/// Both values are null when nothing has been cached yet for the requested date.
/// </summary>
public sealed record MyDayResult(DayView? Day, DateTimeOffset? FetchedAt);
public sealed record DayWorklog(int? StartMinutes, int? EndMinutes, int Minutes, string? Description);
public sealed record DayEntry(string Kind, string Title, string? Subtitle, int? SalesOrderId, int? TaskId, IReadOnlyList<DayWorklog> Worklogs)
{
    public int Minutes => Worklogs.Sum(it => it.Minutes);
}

/// <summary>
/// Worked today/selected date, grouped by sales order plus general tasks.
/// </summary>
public sealed class MyDayService(SaperaSession session, LocalCache cache)
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public async Task<MyDayResult> DayAsync(DateTime date, bool refresh)
    {
        // The invariant culture keeps the key format independent of the device locale, so the Put
        // and Get below use the same key.
        var key = date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        if (refresh && session.Login is { } login)
            try
            {
                // The period covers the whole day, from midnight to one tick before the next
                // midnight.
                var summary = await session.CallAsync(async clients => (await clients.Resolve<IMyDayApiServiceAsyncClient>().GetMyDaySummaryAsync(new()
                {
                    UserId = login.UserId,
                    Period = new(new DateTimeOffset(date.Date), new DateTimeOffset(date.Date.AddDays(1).AddTicks(-1)))
                })).UnwrapValue());
                // An entry with a sales order becomes an "order" row titled by identifier and
                // subject, with the customer name as subtitle. Otherwise it becomes a "task" row
                // that falls back to a default title when the task is missing. General tasks are
                // appended after these rows.
                var entries = (summary.Entries?.Entities ?? [])
                    .Select(it => it.SalesOrder is { } order
                        ? new DayEntry("order", $"{order.Identifier} {order.Subject}".Trim(), order.Customer?.FullName,
                            order.Id, it.Task?.Id, Logs(it.WorkLogs))
                        : new DayEntry("task", it.Task?.Title ?? "Opgave", it.Task?.Description, null, it.Task?.Id, Logs(it.WorkLogs)))
                    .Concat((summary.GeneralTasks ?? []).Select(it =>
                        new DayEntry("task", it.Task.Title, it.Task.Description, null, it.Task.Id, Logs(it.WorkLogs))))
                    .ToList();
                // The cached copy for this date is replaced only after the fetch and mapping have
                // succeeded.
                cache.Put("myday", key, JsonSerializer.Serialize(new DayView(date.Date, entries), Json));
            }
            catch (OfflineException) { }

        // The cache is read even after a successful refresh, so both paths return the same
        // deserialized shape along with the stored fetch time.
        var payload = cache.Get("myday", key);
        return payload is null ? new MyDayResult(null, null)
            : new MyDayResult(JsonSerializer.Deserialize<DayView>(payload.Payload, Json), payload.FetchedAt);
    }

    /// <summary>
    /// Nullable start times sort before any value, so worklogs without a start time come first.
    /// </summary>
    private static IReadOnlyList<DayWorklog> Logs(IList<TaskWorklog>? worklogs) =>
        (worklogs ?? []).OrderBy(it => it.StartTimeInMinutes)
            .Select(it => new DayWorklog(it.StartTimeInMinutes, it.EndTimeInMinutes, it.TimeSpentMinutes, it.Description))
            .ToList();
}
