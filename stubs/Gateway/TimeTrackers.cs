// Stand-in for the Qualara server (not in this repo): the steps of the time trackers that the Store keeps as created
// ("financial/timeTracker", createTimeTracker: its user, order, task, hour product).
// - financial/timeTracker/startTimeTracker: opens an interval from now and sets the tracker running ("isStarted"); another
//   running tracker of the same user refuses it (AnotherTimeTrackerIsRunning, naming that one).
// - stopTimeTracker: closes the open interval and adds its seconds to "trackedSeconds" (paused).
// - completeTimeTracker: stops it, completes it ("isCompleted") and keeps its time as a worklog of its user, order and task
//   ("scheduling/taskWorklog": the day and minutes from its first start to now, the minutes tracked);
//   completePendingTimeTrackersForSalesOrder does so with each pending tracker of the order asked.
// - getPendingTimeTrackers, getPendingTimeTrackersForUser: the trackers not completed (of the user asked), each with its
//   open interval, else its last, as "pendingInterval".
// - financial/salesOrderTasks/getSalesOrderWorklogs: the worklogs of the order asked (their "salesOrderId", else their task's order:
//   time logged on the order's task in Min dag).
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class TimeTrackers
{
    private const string Key = "financial/timeTracker", Worklogs = "scheduling/taskWorklog";
    private const int Started = 1, AnotherRunning = 2, Completed = 1, AlreadyCompleted = 3; // StartTimeTrackerResultCode, CompleteTimeTrackerResultCode

    public static bool Answers(string service, string operation) =>
        service == "timeTracker" && operation is "startTimeTracker" or "stopTimeTracker" or "completeTimeTracker" or "completePendingTimeTrackersForSalesOrder"
            or "getPendingTimeTrackers" or "getPendingTimeTrackersForUser"
        || service == "salesOrderTasks" && operation == "getSalesOrderWorklogs";

    public static JsonNode? Answer(Store store, Shapes shapes, string service, string operation, JsonObject sent)
    {
        var type = shapes.Of(service, operation);
        var tracker = store.Find(Key, Shapes.Number(Shapes.Get(sent, "timeTrackerId")) ?? 0);
        var now = Store.Now;
        var order = Shapes.Number(Shapes.Get(sent, "salesOrderId"));
        switch (operation)
        {
            case "startTimeTracker" when tracker is not null:
                var running = store.All(Key).Where(t => t != tracker && Open(t) is not null && Shapes.Number(t["userId"]) == Shapes.Number(tracker["userId"])).ToList();
                if (running.Count > 0)
                    return shapes.Answer(type, new JsonObject { ["code"] = AnotherRunning, ["runningTrackerIds"] = new JsonArray(running.Select(t => (JsonNode)Store.IdOf(t)!.Value).ToArray()) }, null);
                if (Open(tracker) is null) store.AddLine(tracker, "intervals", new JsonObject { ["timeTrackerId"] = Store.IdOf(tracker), ["from"] = now });
                tracker["isStarted"] = true;
                Store.Stamp(tracker, false);
                return shapes.Answer(type, new JsonObject { ["code"] = Started, ["from"] = Open(tracker)!["from"]!.DeepClone() }, null);
            case "stopTimeTracker" when tracker is not null:
                Stop(tracker, now);
                return shapes.Answer(type, new JsonObject { ["code"] = 1, ["trackedSeconds"] = tracker["trackedSeconds"]?.DeepClone() }, null);
            case "completeTimeTracker":
                return shapes.Answer(type, Complete(store, tracker, now), null);
            case "completePendingTimeTrackersForSalesOrder":
                return shapes.Answer(type, null, store.All(Key).Where(t => Shapes.Number(t["salesOrderId"]) == order && !IsCompleted(t)).ToList().Select(t => Complete(store, t, now)).ToList());
            case "getSalesOrderWorklogs":
                return shapes.Answer(type, null, store.All(Worklogs).Where(w => (Shapes.Number(w["salesOrderId"]) ?? MyDay.OrderOf(store.Referenced("calendarTask", Shapes.Number(w["taskId"]) ?? 0))) == order).ToList());
            case "getPendingTimeTrackers" or "getPendingTimeTrackersForUser":
                var user = Shapes.Number(Shapes.Get(sent, "userId"));
                return shapes.Answer(type, null, store.All(Key).Where(t => !IsCompleted(t) && (user is null || Shapes.Number(t["userId"]) == user)).Select(t =>
                {
                    var pending = (JsonObject)t.DeepClone();
                    pending["pendingInterval"] = (Open(t) ?? Intervals(t).LastOrDefault())?.DeepClone();
                    return pending;
                }).ToList());
            default:
                throw new RefusedException(5, $"{Key} keeps no such tracker"); // NotExists
        }
    }

    private static IEnumerable<JsonObject> Intervals(JsonObject tracker) => (tracker["intervals"] as JsonArray ?? []).OfType<JsonObject>();

    private static JsonObject? Open(JsonObject tracker) => Intervals(tracker).FirstOrDefault(i => i["to"] is null);

    private static bool IsCompleted(JsonObject tracker) => Shapes.Flag(tracker["isCompleted"]);

    /// <summary>Closes the open interval: its seconds are tracked.</summary>
    private static void Stop(JsonObject tracker, DateTimeOffset now)
    {
        if (Open(tracker) is { } open)
        {
            open["to"] = now;
            tracker["trackedSeconds"] = (Shapes.Number(tracker["trackedSeconds"]) ?? 0) + (int)(now - Shapes.Time(open["from"])!.Value).TotalSeconds;
        }
        tracker["isStarted"] = false;
        Store.Stamp(tracker, false);
    }

    /// <summary>Completes the tracker and keeps its worklog (a CompleteTimeTrackerResult).</summary>
    private static JsonObject Complete(Store store, JsonObject? tracker, DateTimeOffset now)
    {
        if (tracker is null || IsCompleted(tracker)) return new JsonObject { ["code"] = AlreadyCompleted, ["timeTrackerId"] = tracker is null ? null : Store.IdOf(tracker) };
        Stop(tracker, now);
        tracker["isCompleted"] = true;
        var start = Intervals(tracker).Select(i => Shapes.Time(i["from"])).Min() ?? now;
        store.Keep(Worklogs, new JsonObject
        {
            ["salesOrderId"] = tracker["salesOrderId"]?.DeepClone(), ["taskId"] = tracker["taskId"]?.DeepClone() ?? 0, ["userId"] = tracker["userId"]?.DeepClone(),
            ["hourProductId"] = tracker["hourProductId"]?.DeepClone(), ["description"] = tracker["description"]?.DeepClone(), ["worklogDate"] = new DateTimeOffset(start.Date, start.Offset),
            ["startTimeInMinutes"] = (int)start.TimeOfDay.TotalMinutes, ["endTimeInMinutes"] = (int)now.TimeOfDay.TotalMinutes,
            ["timeSpentMinutes"] = (int)Math.Round((Shapes.Number(tracker["trackedSeconds"]) ?? 0) / 60.0), ["timeTrackerId"] = Store.IdOf(tracker),
        });
        return new JsonObject { ["code"] = Completed, ["timeTrackerId"] = Store.IdOf(tracker) };
    }
}
