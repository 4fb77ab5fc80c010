// Stand-in for the Qualara server (not in this repo): the task calendar's reads, answered from the tasks the Store keeps
// ("scheduling/calendarTask", as createTask and updateTask left them: fromDate, toDate), each task occurring once:
// - scheduling/calendarTaskOccurrence/getTasksOccurrencesForDateRange: the tasks dated within the range asked (from
//   fromDate up to toDate), each with its occurrence on its date;
// - scheduling/calendarTaskOccurrence/getNotScheduledTasksOccurrencesPage: the tasks without a date, each with its occurrence.
using System.Globalization;
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Calendar
{
    private const string InRange = "getTasksOccurrencesForDateRange";

    public static bool Answers(string service, string operation) =>
        (service, operation) is ("calendarTaskOccurrence", InRange or "getNotScheduledTasksOccurrencesPage");

    public static JsonNode? Answer(Store store, Shapes shapes, string operation, JsonObject sent)
    {
        var (from, to) = (Time(Shapes.Get(sent, "fromDate")), Time(Shapes.Get(sent, "toDate")));
        var tasks = store.All("scheduling/calendarTask")
            .Where(t => Time(t["fromDate"]) is { } date ? operation == InRange && date < to && (Time(t["toDate"]) ?? date) >= from : operation != InRange).ToList();
        var occurrences = new JsonArray(tasks.Select(t => (JsonNode)new JsonObject
            { ["taskId"] = t["id"]?.DeepClone(), ["occurrenceDate"] = t["fromDate"]?.DeepClone(), ["organizationalUnitId"] = t["organizationalUnitId"]?.DeepClone() }).ToArray());
        var found = new JsonArray(tasks.Select(t => (JsonNode)t.DeepClone()).ToArray());
        var result = operation == InRange
            ? new JsonObject { ["calendarTasks"] = found, ["calendarTasksOccurrences"] = occurrences }
            : new JsonObject { ["tasks"] = found, ["occurrences"] = occurrences };
        return shapes.Answer(shapes.Of("calendarTaskOccurrence", operation), result, null);
    }

    private static DateTimeOffset? Time(JsonNode? node) =>
        Shapes.Unwrap(node) is JsonValue v && v.TryGetValue<string>(out var s) && DateTimeOffset.TryParse(s, CultureInfo.InvariantCulture, out var t) ? t : null;
}
