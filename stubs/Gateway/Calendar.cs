// Stand-in for the Qualara server (not in this repo): the task calendar's and task lists' reads, answered from the tasks
// the Store keeps ("scheduling/calendarTask", as createTask and updateTask left them: fromDate, toDate), each task
// occurring once, and their assignees:
// - scheduling/calendarTaskOccurrence/getTasksOccurrencesForDateRange: the tasks dated within the range asked (from
//   fromDate up to toDate), each with its occurrence on its date;
// - scheduling/calendarTaskOccurrence/getNotScheduledTasksOccurrencesPage: the tasks without a date, each with its occurrence;
// - scheduling/calendarTask/getTasksPage: a page (offset, count) of the tasks that the list's other filters find (Store.Filter),
//   only those of the related actor asked ("relatedActorIds": the "actorId" that a task keeps of its
//   ChangeTaskRelatedActorFieldsetUpdate), of the assignee asked ("assigneeUserId": among its "assignees"; an "assignee"
//   of kind Unassigned: none), of the related entity asked ("relatedEntityType", "relatedEntityId": its "relatedEntity"),
//   made by the user asked ("createdBy": the signed-in user that created it, Store.Stamp) and in a state of the kinds asked
//   ("taskStateKinds": its kept taskState's; a task without a state is to do, as the board and the phone read it);
// - scheduling/calendarTask/changeAssigneesOfTasks: keeps each task's added assignees (userId, assigneeTypeId) as its
//   "assignees", less the removed ones;
// - financial/salesOrderTasks/attachTaskToSalesOrder, financial/salesOrderQuoteTasks/attachTaskToSalesOrderQuote: keep
//   the order or quote as the task's "relatedEntity" (entityType "SalesOrder"/"SalesOrderQuote", entityId, entityIdentifier).
// - financial/salesOrderTasks/getSalesOrderTasksPage: a page of the tasks related to the order asked ("salesOrderId"), each
//   with its id, title, dates, type, state and its kind, first assignee and completion; a sales order reads them as its
//   "tasks" (Read), with the state kind they stand in ("tasksStateKind"): completed when each is done, partly when some
//   are, else in progress when any is, else not started;
// - financial/salesOrderTasks/updateSalesOrderTask: changes the task of the order asked ("salesOrderId", "taskId") as sent
//   (title, startDate and endDate as its fromDate and toDate, isFloating, taskStateId; assigneeUserId, another than its
//   first assignee, as its assignees: that user, of its type's assignee type, or none); deleteSalesOrderTask removes it;
// - financial/salesOrderTasks/createSalesOrderTaskForLoggingWork (Min dag): keeps a task of the type sent (its name, its first
//   state) related to the order, and answers its id ("taskId");
// - financial/salesOrderTasks/completeSalesOrderTasks: moves each task sent to the done state of its type's "taskStates".
// - scheduling/calendarTask/addAttachmentToTask: adds the media item sent to the attachments of the task it names
//   ("taskReference"), as a SchedulingMediaItemAttachment of its reference; the answer is the attachment's id.
// A created or changed task in a done state (its "taskStateId" a kept scheduling/taskState of kind Done) keeps when it came
// to it ("completedAt"; Completed), one in another state none.
using System.Text.Json.Nodes;

namespace Qualara.Stubs.Gateway;

public static class Calendar
{
    private const string InRange = "getTasksOccurrencesForDateRange", Tasks = "scheduling/calendarTask", Attach = "attachTaskTo";
    private const int Unassigned = 1, ToDo = 1, InProgress = 2, Done = 3; // AssigneeKind, TaskStateKind

    public static bool Answers(string service, string operation) =>
        (service, operation) is ("calendarTaskOccurrence", InRange or "getNotScheduledTasksOccurrencesPage") or ("calendarTask", "getTasksPage" or "changeAssigneesOfTasks" or "addAttachmentToTask")
            or ("salesOrderTasks", Attach + "SalesOrder" or "getSalesOrderTasksPage" or "completeSalesOrderTasks" or "updateSalesOrderTask" or "deleteSalesOrderTask"
                or "createSalesOrderTaskForLoggingWork")
            or ("salesOrderQuoteTasks", Attach + "SalesOrderQuote");

    /// <summary>A task in a done state (its "taskStateId" a kept taskState of kind Done) keeps when it came to it.</summary>
    public static void Completed(Store store, JsonObject task)
    {
        if (Kind(store, task) == Done)
            task["completedAt"] ??= DateTimeOffset.Now;
        else task.Remove("completedAt");
    }

    /// <summary>The kind of the task's state (its "taskStateId" a kept taskState); without one, to do.</summary>
    private static int Kind(Store store, JsonObject task) =>
        Shapes.Number(store.Referenced("taskState", Shapes.Number(task["taskStateId"]) ?? 0)?["taskStateKind"]) ?? ToDo;

    /// <summary>The kept tasks attached to sales order <paramref name="order"/> (their "relatedEntity").</summary>
    private static IEnumerable<JsonObject> OfOrder(Store store, int? order) =>
        store.All(Tasks).Where(t => (string?)t["relatedEntity"]?["entityType"] == "SalesOrder" && Shapes.Number(t["relatedEntity"]?["entityId"]) == order);

    /// <summary>A task's "relatedEntity": the entity of the type ("SalesOrder") and id, with its identifier.</summary>
    private static JsonObject Related(Store store, string type, int? id) =>
        new() { ["entityType"] = type, ["entityId"] = id, ["entityIdentifier"] = store.Referenced(type, id ?? 0)?["identifier"]?.DeepClone() };

    /// <summary>The task as its order reads it (a SalesOrderTaskReference).</summary>
    private static JsonObject Reference(Store store, JsonObject t) =>
        new() { ["taskId"] = Store.IdOf(t), ["title"] = t["title"]?.DeepClone(), ["startDate"] = t["fromDate"]?.DeepClone(),
            ["endDate"] = t["toDate"]?.DeepClone(), ["isFloating"] = t["isFloating"]?.DeepClone(), ["taskTypeId"] = t["taskTypeId"]?.DeepClone(),
            ["taskStateId"] = t["taskStateId"]?.DeepClone(), ["taskStateKind"] = Kind(store, t),
            ["assigneeUserId"] = (t["assignees"] as JsonArray)?.FirstOrDefault()?["userId"]?.DeepClone(), ["completedAt"] = t["completedAt"]?.DeepClone() };

    /// <summary>The sales order as read: with the tasks attached to it and the state kind they stand in.</summary>
    public static JsonObject Read(Store store, JsonObject order)
    {
        var (read, tasks) = ((JsonObject)order.DeepClone(), OfOrder(store, Store.IdOf(order)).Select(t => Reference(store, t)).ToList());
        var (done, started) = (tasks.Count(t => Shapes.Number(t["taskStateKind"]) == Done), tasks.Any(t => Shapes.Number(t["taskStateKind"]) == InProgress));
        read["tasks"] = new JsonArray(tasks.ToArray<JsonNode>());
        read["tasksStateKind"] = done > 0 ? (done < tasks.Count ? 3 : 4) : started ? 2 : 1; // SalesOrderTasksStateKind: PartlyCompleted, Completed, InProgress, NotStarted
        return read;
    }

    public static JsonNode? Answer(Store store, Shapes shapes, string operation, JsonObject sent)
    {
        if (operation == "getSalesOrderTasksPage")
        {
            var entries = OfOrder(store, Shapes.Number(Shapes.Get(sent, "salesOrderId"))).Select(t => Reference(store, t)).ToList();
            return shapes.Answer(shapes.Of("salesOrderTasks", operation), null, GatewayApp.Page(entries, sent), entries.Count);
        }
        if (operation is "updateSalesOrderTask" or "deleteSalesOrderTask")
        {
            var task = OfOrder(store, Shapes.Number(Shapes.Get(sent, "salesOrderId"))).FirstOrDefault(t => Store.IdOf(t) == Shapes.Number(Shapes.Get(sent, "taskId")));
            if (task is not null && operation.StartsWith("delete")) store.Remove(Tasks, [task]);
            else if (task is not null)
            {
                // An Optional sent ({"value":…}; a null one clears) changes the field the task keeps it as.
                foreach (var (name, kept) in new[] { ("title", "title"), ("startDate", "fromDate"), ("endDate", "toDate"), ("isFloating", "isFloating"), ("taskStateId", "taskStateId") })
                    if (Shapes.Get(sent, name) is JsonObject set) task[kept] = Shapes.Unwrap(set)?.DeepClone();
                if (Shapes.Get(sent, "assigneeUserId") is JsonObject assignee && Shapes.Number(assignee) != Shapes.Number((task["assignees"] as JsonArray)?.FirstOrDefault()?["userId"]))
                {
                    task["assignees"] = new JsonArray();
                    if (Shapes.Number(assignee) is { } user) store.AddLine(task, "assignees", new JsonObject { ["userId"] = user, ["assigneeTypeId"] =
                        (store.Find("scheduling/taskType", Shapes.Number(task["taskTypeId"]) ?? 0)?["assigneeSettings"] as JsonArray)?.FirstOrDefault()?["assigneeTypeId"]?.DeepClone() });
                }
                Completed(store, task);
                Store.Stamp(task, false);
            }
            return shapes.Answer(shapes.Of("salesOrderTasks", operation), null, null);
        }
        if (operation == "completeSalesOrderTasks")
        {
            foreach (var task in (Shapes.Get(sent, "taskIds") as JsonArray ?? []).Select(id => store.Find(Tasks, Shapes.Number(id) ?? 0)).OfType<JsonObject>())
            {
                var states = store.Find("scheduling/taskType", Shapes.Number(task["taskTypeId"]) ?? 0)?["taskStates"] as JsonArray ?? [];
                task["taskStateId"] = states.OfType<JsonObject>().FirstOrDefault(s => Shapes.Number(s["taskStateKind"]) == Done)?["id"]?.DeepClone()
                    ?? task["taskStateId"]?.DeepClone();
                Completed(store, task);
                Store.Stamp(task, false);
            }
            return null;
        }
        // A task to log work on (Min dag): a new task of the type sent, named and in the first state of it, on the order; its id answers.
        if (operation == "createSalesOrderTaskForLoggingWork")
        {
            var (orderId, typeId) = (Shapes.Number(Shapes.Get(sent, "salesOrderId")), Shapes.Number(Shapes.Get(sent, "taskTypeId")));
            var type = store.Find("scheduling/taskType", typeId ?? 0);
            var task = store.Keep(Tasks, new JsonObject { ["taskTypeId"] = typeId, ["title"] = type?["displayName"]?.DeepClone(),
                ["taskStateId"] = (type?["taskStates"] as JsonArray)?.FirstOrDefault()?["id"]?.DeepClone(), ["relatedEntity"] = Related(store, "SalesOrder", orderId) });
            Store.Stamp(task, true, store.SignedIn);
            return new JsonObject { ["taskId"] = Store.IdOf(task) };
        }
        if (operation.StartsWith(Attach))
        {
            var (type, task) = (operation[Attach.Length..], Shapes.Get(sent, "task") as JsonObject ?? sent);
            var entityId = Shapes.Number(Shapes.Get(sent, type + "Id"));
            if (store.Find(Tasks, Shapes.Number(task["taskId"]) ?? 0) is { } attached)
                attached["relatedEntity"] = Related(store, type, entityId);
            return null;
        }
        if (operation == "addAttachmentToTask")
        {
            var (owner, mediaId) = (store.Find(Tasks, Shapes.Number((Shapes.Unwrap(Shapes.Get(sent, "taskReference")) as JsonObject)?["id"]) ?? 0), Shapes.Number(Shapes.Get(sent, "mediaItemId")));
            if (owner is null) return null;
            var media = store.Find("media/mediaItem", mediaId ?? 0);
            store.AddLine(owner, "attachments", new JsonObject { ["attachmentKind"] = 1, // CalendarItemAttachmentKind.MediaItem
                ["mediaItemReference"] = new JsonObject { ["mediaItemId"] = mediaId, ["fileName"] = media?["fileName"]?.DeepClone(), ["mediaItemName"] = media?["mediaItemName"]?.DeepClone(),
                    ["mimeType"] = (media?["mimeType"] ?? media?["mediaType"])?.DeepClone() } });
            var attachment = (JsonObject)((JsonArray)owner["attachments"]!)[^1]!;
            attachment["modelType"] = "SchedulingMediaItemAttachment";
            Store.Stamp(owner, false, store.SignedIn);
            return Store.IdOf(attachment);
        }
        if (operation == "changeAssigneesOfTasks")
        {
            var changed = new List<JsonObject>();
            foreach (var change in (Shapes.Unwrap(Shapes.Get(sent, "tasksWithAssigneeChanges")) as JsonArray ?? []).OfType<JsonObject>())
                if (store.Find(Tasks, Shapes.Number(change["taskId"]) ?? 0) is { } task)
                {
                    var assignees = task["assignees"] as JsonArray ?? (JsonArray)(task["assignees"] = new JsonArray());
                    foreach (var gone in (change["removeAssignees"] as JsonArray ?? []).OfType<JsonObject>())
                        assignees.Remove(assignees.OfType<JsonObject>().FirstOrDefault(a => Shapes.Number(a["userId"]) == Shapes.Number(gone["userId"])));
                    foreach (var added in (change["addAssignees"] as JsonArray ?? []).OfType<JsonObject>())
                        store.AddLine(task, "assignees", added);
                    Store.Stamp(task, false);
                    changed.Add(task);
                }
            return shapes.Answer(shapes.Of("calendarTask", operation), null, changed);
        }
        if (operation == "getTasksPage")
        {
            var (actors, assignee, kinds) = (Shapes.Unwrap(Shapes.Get(sent, "relatedActorIds")) as JsonArray, Shapes.Number(Shapes.Get(sent, "assigneeUserId")),
                Shapes.Unwrap(Shapes.Get(sent, "taskStateKinds")) as JsonArray);
            var (entityType, entityId, creator) = ((string?)Shapes.Unwrap(Shapes.Get(sent, "relatedEntityType")), Shapes.Number(Shapes.Get(sent, "relatedEntityId")),
                Shapes.Number(Shapes.Get(sent, "createdBy")));
            var unassigned = Shapes.Number((Shapes.Unwrap(Shapes.Get(sent, "assignee")) as JsonObject)?["kind"]) == Unassigned;
            var listed = store.Filter(Tasks, GatewayApp.Without(sent, "relatedActorIds", "assigneeUserId", "relatedEntityType", "relatedEntityId", "createdBy", "assignee", "taskStateKinds"))
                .Where(t => (actors is null || actors.Any(a => Shapes.Number(a) == Shapes.Number(t["actorId"])))
                    && (assignee is null || (t["assignees"] as JsonArray ?? []).OfType<JsonObject>().Any(a => Shapes.Number(a["userId"]) == assignee))
                    && (!unassigned || (t["assignees"] as JsonArray ?? []).Count == 0)
                    && (entityType is null || (string?)t["relatedEntity"]?["entityType"] == entityType)
                    && (entityId is null || Shapes.Number(t["relatedEntity"]?["entityId"]) == entityId)
                    && (creator is null || Shapes.Number(t["createdBy"]) == creator)
                    && (kinds is null || kinds.Any(k => Shapes.Number(k) == Kind(store, t)))).ToList();
            return shapes.Answer(shapes.Of("calendarTask", operation), null, GatewayApp.Page(listed, sent), listed.Count);
        }
        var (from, to) = (Shapes.Time(Shapes.Get(sent, "fromDate")), Shapes.Time(Shapes.Get(sent, "toDate")));
        var tasks = store.All(Tasks)
            .Where(t => Shapes.Time(t["fromDate"]) is { } date ? operation == InRange && date < to && (Shapes.Time(t["toDate"]) ?? date) >= from : operation != InRange).ToList();
        var occurrences = new JsonArray(tasks.Select(t => (JsonNode)new JsonObject
            { ["taskId"] = t["id"]?.DeepClone(), ["occurrenceDate"] = t["fromDate"]?.DeepClone(), ["organizationalUnitId"] = t["organizationalUnitId"]?.DeepClone() }).ToArray());
        var found = new JsonArray(tasks.Select(t => t.DeepClone()).ToArray());
        var result = operation == InRange
            ? new JsonObject { ["calendarTasks"] = found, ["calendarTasksOccurrences"] = occurrences }
            : new JsonObject { ["tasks"] = found, ["occurrences"] = occurrences };
        return shapes.Answer(shapes.Of("calendarTaskOccurrence", operation), result, null);
    }

}
