// Stand-in for the Qualara server (not in this repo): "Min dag", financial/myDay/getMyDaySummary, computed from the
// worklogs the Store keeps ("scheduling/taskWorklog", as createTaskWorklog sent them) of the user asked ("userId")
// dated within the period asked ("period": from … to), grouped by their task (the kept calendarTask, else its id):
// a task related to a sales order ("relatedEntity" of type SalesOrder, or a "salesOrderId") is an entry with that
// order (the kept salesOrder, else its id), a task without one a general task; in MyDaySummary's shape, with the
// user's last approval requests ("lastRequests": the last approved and the last not approved).
// - requestMyDayApproval keeps an approval request of the user up to the day sent ("financial/myDayApprovalRequest",
//   requested by and when), unless one of the user's reaches a later day (HasApprovalRequestLater, naming it).
// - scheduling/taskWorklog/splitTaskWorklog moves the minutes sent off the worklog into a new worklog after it (its
//   task, user, day and order; the hour product and description sent, else the worklog's; the end of its time range),
//   which names the worklog it was split from; more than the unbooked minutes is NotEnoughUnbookedTime, all of them (or
//   all of its time range) TimeRangeTooShort.
// - fillMissingTaskWorklogsForPeriod keeps, on each weekday of the period, a worklog on the task sent of the minutes
//   that the user's worklogs that day leave of the user's planned day (the taskAssigneeOption's defaultMinutesPerDay).
// - scheduling/taskWorklog/getUsersWorklogsDailySummary sums the minutes of the worklogs of each user asked, per day of the period.
// - financial/taskAssigneeOption/getTaskAssigneeWorkSchedule answers, for each user sent, each weekday of the period
//   with the user's planned day (as the fill counts it) in the option's defaultWorkShift; weekend days have no entry, so
//   Min dag expects none for them.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class MyDay
{
    private const string Worklogs = "scheduling/taskWorklog", Requests = "financial/myDayApprovalRequest";
    private const int Created = 1, HasApprovalRequestLater = 2; // CreateMyDayApprovalResultCode (WorklogsCreationResultCode's Created too)
    private const int Success = 1, NotEnoughUnbookedTime = 2, TimeRangeTooShort = 3; // SplitTaskWorklogResultKind

    public static bool Answers(string service, string operation) =>
        service == "myDay" && operation is "getMyDaySummary" or "requestMyDayApproval" or "fillMissingTaskWorklogsForPeriod"
        || (service, operation) is ("taskWorklog", "splitTaskWorklog" or "getUsersWorklogsDailySummary") or ("taskAssigneeOption", "getTaskAssigneeWorkSchedule");

    public static JsonNode? Answer(Store store, Shapes shapes, string service, string operation, JsonObject sent)
    {
        var type = shapes.Of(service, operation);
        var user = Shapes.Number(Shapes.Get(sent, "userId"));
        switch (operation)
        {
            case "requestMyDayApproval":
                var upTo = Shapes.Time(Shapes.Get(sent, "upTo"));
                if (store.All(Requests).LastOrDefault(r => Shapes.Number(r["userId"]) == user && Shapes.Time(r["upTo"]) > upTo) is { } later)
                    return shapes.Answer(type, new JsonObject { ["code"] = HasApprovalRequestLater, ["existedApprovalRequestId"] = Store.IdOf(later) }, null);
                var request = store.Keep(Requests, new JsonObject { ["userId"] = user, ["upTo"] = Shapes.Get(sent, "upTo")?.DeepClone(),
                    ["requestedInfo"] = store.Trace() });
                Store.Stamp(request, true, store.SignedIn);
                return shapes.Answer(type, new JsonObject { ["code"] = Created, ["createdApprovalRequestId"] = Store.IdOf(request) }, null);
            case "splitTaskWorklog":
                return shapes.Answer(type, Split(store, sent), null);
            case "fillMissingTaskWorklogsForPeriod":
                return shapes.Answer(type, Fill(store, sent, user), null);
            case "getUsersWorklogsDailySummary":
                var (start, end) = Period(sent);
                var users = (Shapes.Unwrap(Shapes.Get(sent, "userIds")) as JsonArray ?? []).Select(Shapes.Number).ToHashSet();
                return shapes.Answer(type, null, store.All(Worklogs).Where(w => users.Contains(Shapes.Number(w["userId"])) && Shapes.Time(w["worklogDate"]) is { } date && date >= start && date <= end)
                    .GroupBy(w => (User: Shapes.Number(w["userId"]), Day: Shapes.Time(w["worklogDate"])!.Value.ToOffset(start.Offset).Date)).Select(day => new JsonObject { ["userId"] = day.Key.User,
                        ["startOfDate"] = new DateTimeOffset(day.Key.Day, start.Offset), ["totalLoggedMinutes"] = day.Sum(w => Shapes.Number(w["timeSpentMinutes"]) ?? 0) }).ToList());
            case "getTaskAssigneeWorkSchedule":
                var (first, last) = Period(sent);
                return shapes.Answer(type, null, (Shapes.Unwrap(Shapes.Get(sent, "userIds")) as JsonArray ?? []).Select(Shapes.Number).OfType<int>()
                    .Select(id => (Id: id, Option: Option(store, id))).SelectMany(u => Weekdays(first, last).Select(day => Day(u.Option, u.Id, day))).ToList());
        }
        var period = Shapes.Unwrap(Shapes.Get(sent, "period")) as JsonObject;
        var (from, to) = (Shapes.Time(period?["from"]), Shapes.Time(period?["to"]));
        JsonArray entries = [], general = [];
        foreach (var byTask in store.All(Worklogs)
                     .Where(w => Shapes.Number(w["userId"]) == user && Shapes.Time(w["worklogDate"]) is { } date && date >= from && date <= to)
                     .GroupBy(w => Shapes.Number(w["taskId"])))
        {
            var task = byTask.Key is { } taskId && store.Referenced("calendarTask", taskId) is { } kept ? kept : new JsonObject { ["id"] = byTask.Key };
            var entry = new JsonObject { ["task"] = task.DeepClone(), ["workLogs"] = new JsonArray(byTask.Select(w => w.DeepClone()).ToArray()) };
            if (OrderOf(task) is not { } order)
            {
                general.Add(entry);
                continue;
            }
            entry["salesOrder"] = store.Referenced("salesOrder", order)?.DeepClone() ?? new JsonObject { ["id"] = order };
            entries.Add(entry);
        }
        var requests = store.All(Requests).Where(r => Shapes.Number(r["userId"]) == user).ToList();
        var summary = new JsonObject { ["entries"] = new JsonObject { ["entities"] = entries, ["moreAvailable"] = false }, ["generalTasks"] = general,
            ["lastRequests"] = new JsonObject { ["lastApprovedRequest"] = requests.LastOrDefault(r => r["approvedInfo"] is not null)?.DeepClone(),
                ["lastNotApprovedRequest"] = requests.LastOrDefault(r => r["approvedInfo"] is null)?.DeepClone() } };
        return shapes.Answer(type, summary, null);
    }

    /// <summary>The sales order a task is related to ("relatedEntity" of type SalesOrder, or a "salesOrderId").</summary>
    public static int? OrderOf(JsonObject? task)
    {
        var related = Shapes.Unwrap(task?["relatedEntity"]) as JsonObject;
        return (string?)Shapes.Unwrap(related?["entityType"]) == "SalesOrder" ? Shapes.Number(related?["entityId"]) : Shapes.Number(task?["salesOrderId"]);
    }

    /// <summary>Splits the minutes sent off the worklog sent (a SplitTaskWorklogResult).</summary>
    private static JsonObject Split(Store store, JsonObject sent)
    {
        var worklog = store.Find(Worklogs, Shapes.Number(Shapes.Get(sent, "worklogId")) ?? 0) ?? throw new RefusedException(5, $"{Worklogs} keeps no such worklog"); // NotExists
        var (minutes, spent) = (Shapes.Number(Shapes.Get(sent, "minutes")) ?? 0, Shapes.Number(worklog["timeSpentMinutes"]) ?? 0);
        var (start, end) = (Shapes.Number(worklog["startTimeInMinutes"]), Shapes.Number(worklog["endTimeInMinutes"]));
        if (minutes <= 0 || minutes >= spent || end - start is { } span && minutes >= span) return new JsonObject { ["kind"] = TimeRangeTooShort };
        if (minutes > spent - (Shapes.Number(worklog["bookedMinutes"]) ?? 0)) return new JsonObject { ["kind"] = NotEnoughUnbookedTime };
        var part = GatewayApp.Without(worklog, "id", "identifier", "createdInfo", "createdAt", "createdBy", "bookedMinutes", "isBooked");
        (part["timeSpentMinutes"], part["splitFromWorklogId"], worklog["timeSpentMinutes"]) = (minutes, Store.IdOf(worklog), spent - minutes);
        if (end is not null) (part["startTimeInMinutes"], worklog["endTimeInMinutes"]) = (end - minutes, end - minutes);
        foreach (var name in new[] { "hourProductId", "description" })
            if (Shapes.Unwrap(Shapes.Get(sent, name)) is { } value) part[name] = value.DeepClone();
        part = store.Keep(Worklogs, part);
        Store.Stamp(part, true, store.SignedIn);
        Store.Stamp(worklog, false);
        return new JsonObject { ["kind"] = Success, ["splitWorklogId"] = Store.IdOf(part) };
    }

    /// <summary>Logs the user's missing minutes on each weekday of the period sent onto its task (a WorklogsCreationResult).</summary>
    private static JsonObject Fill(Store store, JsonObject sent, int? user)
    {
        var (from, to) = Period(sent);
        var planned = Planned(Option(store, user));
        var taskId = Shapes.Number(Shapes.Get(sent, "taskId"));
        var order = OrderOf(store.Referenced("calendarTask", taskId ?? 0));
        var (days, minutes) = (0, 0);
        foreach (var day in Weekdays(from, to))
        {
            var missing = planned - store.All(Worklogs).Where(w => Shapes.Number(w["userId"]) == user && Shapes.Time(w["worklogDate"])?.Date == day).Sum(w => Shapes.Number(w["timeSpentMinutes"]) ?? 0);
            if (missing <= 0) continue;
            var worklog = store.Keep(Worklogs, new JsonObject { ["taskId"] = taskId, ["userId"] = user, ["worklogDate"] = new DateTimeOffset(day, from.Offset), ["timeSpentMinutes"] = missing,
                ["salesOrderId"] = order });
            foreach (var name in new[] { "hourProductId", "description", "startTimeInMinutes", "endTimeInMinutes" })
                if (Shapes.Unwrap(Shapes.Get(sent, name)) is { } value) worklog[name] = value.DeepClone();
            Store.Stamp(worklog, true, store.SignedIn);
            (days, minutes) = (days + 1, minutes + missing);
        }
        return new JsonObject { ["code"] = Created, ["loggedDays"] = days, ["loggedMinutes"] = minutes };
    }

    /// <summary>The period sent (from … to; missing ends: now).</summary>
    private static (DateTimeOffset From, DateTimeOffset To) Period(JsonObject sent)
    {
        var period = Shapes.Unwrap(Shapes.Get(sent, "period")) as JsonObject;
        return (Shapes.Time(period?["from"]) ?? DateTimeOffset.Now, Shapes.Time(period?["to"]) ?? DateTimeOffset.Now);
    }

    /// <summary>The days from … to but Saturdays and Sundays.</summary>
    private static IEnumerable<DateTime> Weekdays(DateTimeOffset from, DateTimeOffset to)
    {
        for (var day = from.Date; day <= to.Date; day = day.AddDays(1))
            if (day.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday)) yield return day;
    }

    /// <summary>The user's taskAssigneeOption, if the Store keeps one.</summary>
    private static JsonObject? Option(Store store, int? user) => store.All("financial/taskAssigneeOption").FirstOrDefault(o => Shapes.Number(o["userId"]) == user);

    /// <summary>The planned day in minutes (the option's defaultMinutesPerDay), else 0.</summary>
    private static int Planned(JsonObject? option) => Shapes.Number(option?["defaultMinutesPerDay"]) ?? 0;

    /// <summary>The user's planned day (an AssigneeDateWorkSchedule): the option's minutes, in its default work shift's times.</summary>
    private static JsonObject Day(JsonObject? option, int user, DateTime day)
    {
        var shift = Shapes.Unwrap(option?["defaultWorkShift"]) as JsonObject;
        return new JsonObject { ["userId"] = user, ["date"] = day, ["minutesPerDay"] = Planned(option),
            ["startTime"] = shift?["startTime"]?.DeepClone(), ["endTime"] = shift?["endTime"]?.DeepClone() };
    }
}
