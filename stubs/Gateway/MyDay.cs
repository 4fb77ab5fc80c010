// Stand-in for the Qualara server (not in this repo): "Min dag", financial/myDay/getMyDaySummary, computed from the
// worklogs the Store keeps ("scheduling/taskWorklog", as createTaskWorklog sent them) of the user asked ("userId")
// dated within the period asked ("period": from … to), grouped by their task (the kept calendarTask, else its id):
// a task related to a sales order ("relatedEntity" of type SalesOrder, or a "salesOrderId") is an entry with that
// order (the kept salesOrder, else its id), a task without one a general task; in MyDaySummary's shape.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class MyDay
{
    public static bool Answers(string service, string operation) => (service, operation) is ("myDay", "getMyDaySummary");

    public static JsonNode? Answer(Store store, Shapes shapes, JsonObject sent)
    {
        var period = Shapes.Unwrap(Shapes.Get(sent, "period")) as JsonObject;
        var (user, from, to) = (Shapes.Number(Shapes.Get(sent, "userId")), Shapes.Time(period?["from"]), Shapes.Time(period?["to"]));
        JsonArray entries = [], general = [];
        foreach (var byTask in store.All("scheduling/taskWorklog")
                     .Where(w => Shapes.Number(w["userId"]) == user && Shapes.Time(w["worklogDate"]) is { } date && date >= from && date <= to)
                     .GroupBy(w => Shapes.Number(w["taskId"])))
        {
            var task = byTask.Key is { } taskId && store.Referenced("calendarTask", taskId) is { } kept ? kept : new JsonObject { ["id"] = byTask.Key };
            var entry = new JsonObject { ["task"] = task.DeepClone(), ["workLogs"] = new JsonArray(byTask.Select(w => (JsonNode)w.DeepClone()).ToArray()) };
            var related = Shapes.Unwrap(task["relatedEntity"]) as JsonObject;
            var orderId = (string?)Shapes.Unwrap(related?["entityType"]) == "SalesOrder" ? Shapes.Number(related?["entityId"]) : Shapes.Number(task["salesOrderId"]);
            if (orderId is not { } order)
            {
                general.Add(entry);
                continue;
            }
            entry["salesOrder"] = store.Referenced("salesOrder", order)?.DeepClone() ?? new JsonObject { ["id"] = order };
            entries.Add(entry);
        }
        var summary = new JsonObject { ["entries"] = new JsonObject { ["entities"] = entries, ["moreAvailable"] = false }, ["generalTasks"] = general };
        return shapes.Answer(shapes.Of("myDay", "getMyDaySummary"), summary, null);
    }

}
