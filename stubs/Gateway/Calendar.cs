// Stand-in for the Qualara server (not in this repo): the task calendar's and task lists' reads, answered from the tasks
// the Store keeps ("scheduling/calendarTask", as createTask and updateTask left them: fromDate, toDate), each task
// occurring once, and their assignees:
// - scheduling/calendarTaskOccurrence/getTasksOccurrencesForDateRange: the tasks dated within the range asked (from
//   fromDate up to toDate), each with its occurrence on its date;
// - scheduling/calendarTaskOccurrence/getNotScheduledTasksOccurrencesPage: the tasks without a date, each with its occurrence;
// - scheduling/calendarTask/getTasksPage: a page (offset, count) of the tasks that the list's other filters find (Store.Filter),
//   only those of the related actor asked ("relatedActorIds": the "actorId" that a task keeps of its
//   ChangeTaskRelatedActorFieldsetUpdate) and of the assignee asked ("assigneeUserId": among its "assignees");
// - scheduling/calendarTask/changeAssigneesOfTasks: keeps each task's added assignees (userId, assigneeTypeId) as its
//   "assignees", less the removed ones.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Calendar
{
    private const string InRange = "getTasksOccurrencesForDateRange", Tasks = "scheduling/calendarTask";

    public static bool Answers(string service, string operation) =>
        (service, operation) is ("calendarTaskOccurrence", InRange or "getNotScheduledTasksOccurrencesPage") or ("calendarTask", "getTasksPage" or "changeAssigneesOfTasks");

    public static JsonNode? Answer(Store store, Shapes shapes, string operation, JsonObject sent)
    {
        if (operation == "changeAssigneesOfTasks")
        {
            var changed = new List<JsonObject>();
            foreach (var change in (Shapes.Unwrap(Shapes.Get(sent, "tasksWithAssigneeChanges")) as JsonArray ?? []).OfType<JsonObject>())
                if (store.Find(Tasks, Number(change["taskId"]) ?? 0) is { } task)
                {
                    var assignees = task["assignees"] as JsonArray ?? (JsonArray)(task["assignees"] = new JsonArray());
                    foreach (var gone in (change["removeAssignees"] as JsonArray ?? []).OfType<JsonObject>())
                        assignees.Remove(assignees.OfType<JsonObject>().FirstOrDefault(a => Number(a["userId"]) == Number(gone["userId"])));
                    foreach (var added in (change["addAssignees"] as JsonArray ?? []).OfType<JsonObject>())
                        store.AddLine(task, "assignees", added);
                    Store.Stamp(task, false);
                    changed.Add(task);
                }
            return shapes.Answer(shapes.Of("calendarTask", operation), null, changed);
        }
        if (operation == "getTasksPage")
        {
            var (actors, assignee) = (Shapes.Unwrap(Shapes.Get(sent, "relatedActorIds")) as JsonArray, Number(Shapes.Get(sent, "assigneeUserId")));
            var listed = store.Filter(Tasks, new JsonObject(sent.Where(p => p.Key is not ("relatedActorIds" or "assigneeUserId")).Select(p => KeyValuePair.Create(p.Key, p.Value?.DeepClone()))))
                .Where(t => (actors is null || actors.Any(a => Number(a) == Number(t["actorId"])))
                    && (assignee is null || (t["assignees"] as JsonArray ?? []).OfType<JsonObject>().Any(a => Number(a["userId"]) == assignee)));
            var count = Number(Shapes.Get(sent, "count")) is > 0 and var size ? size : int.MaxValue;
            return shapes.Answer(shapes.Of("calendarTask", operation), null, listed.Skip(Number(Shapes.Get(sent, "offset")) ?? 0).Take(count).ToList());
        }
        var (from, to) = (Time(Shapes.Get(sent, "fromDate")), Time(Shapes.Get(sent, "toDate")));
        var tasks = store.All(Tasks)
            .Where(t => Time(t["fromDate"]) is { } date ? operation == InRange && date < to && (Time(t["toDate"]) ?? date) >= from : operation != InRange).ToList();
        var occurrences = new JsonArray(tasks.Select(t => (JsonNode)new JsonObject
            { ["taskId"] = t["id"]?.DeepClone(), ["occurrenceDate"] = t["fromDate"]?.DeepClone(), ["organizationalUnitId"] = t["organizationalUnitId"]?.DeepClone() }).ToArray());
        var found = new JsonArray(tasks.Select(t => (JsonNode)t.DeepClone()).ToArray());
        var result = operation == InRange
            ? new JsonObject { ["calendarTasks"] = found, ["calendarTasksOccurrences"] = occurrences }
            : new JsonObject { ["tasks"] = found, ["occurrences"] = occurrences };
        return shapes.Answer(shapes.Of("calendarTaskOccurrence", operation), result, null);
    }

    private static int? Number(JsonNode? node) => Shapes.Unwrap(node) is JsonValue v && v.TryGetValue<int>(out var n) ? n : null;

    private static DateTimeOffset? Time(JsonNode? node) =>
        Shapes.Unwrap(node) is JsonValue v && v.TryGetValue<string>(out var s) && DateTimeOffset.TryParse(s, CultureInfo.InvariantCulture, out var t) ? t : null;
}
