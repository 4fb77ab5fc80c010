/*
 * Manages calendar tasks for the point-of-sale app. It reads tasks from the server through the
 * session's resolved API clients and caches the results. It records task changes as journal
 * entries instead of sending them at once. Reads go online first and fall back to the cache when
 * the call throws OfflineException; ListAsync and Cached then overlay every open create and edit
 * entry, so the list shows what the user has queued. Create, Edit, EditQueued and ToggleDone
 * serialize a TaskChange into the journal, and Updates with its helpers turns such a payload into
 * server model updates. Item, Type, Field, Repeat and Hex convert server contracts into the app's
 * own records, Local and Apply build or patch those records from queued changes, and attachments
 * and sales-order links work only online.
 */
using System.Globalization;
using System.Net;
using System.Text.Json;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Color;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.ModelUpdates;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Container;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Mobile.Tasks;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>
/// Keeps no mutable state of its own. The register access supplies the session, login and cache,
/// the journal holds pending changes, and the time provider gives the local "now" used for the
/// fetched-at stamp and the done-task cutoff in ListAsync.
/// </summary>
public sealed class TaskBoard(RegisterAccess access, ChangeJournal journal, TimeProvider time)
{
    /// <summary>
    /// Web defaults apply to every payload written to the journal and the cache, so Read, Write and
    /// the cache readers must all use this same instance or property names will not match.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    /// <summary>
    /// Journal kinds for queued creates and edits; ListAsync and Cached pick out entries by these
    /// exact strings, so renaming them would hide entries already in the journal.
    /// </summary>
    public const string CreateKind = "task.create";
    public const string EditKind = "task.edit";

    /// <summary>
    /// Page size for every GetTasksPage call; ListAsync also uses it to spot the last page when
    /// fewer entries come back.
    /// </summary>
    private const int PageSize = 100;

    /// <summary>Maksimalt antal opgaver som vises i appen. Opgaverne
    /// hentes side for side indtil loftet.</summary>
    public const int MaxListed = 300;

    /// <summary>Billedoverfladen virker kun online, så bilag er et online-kort i appen.</summary>
    public async Task<IReadOnlyList<TaskAttachment>> AttachmentsAsync(int taskId) =>
        await access.Session.CallAsync<IReadOnlyList<TaskAttachment>>(async clients =>
        {
            // The whole task is fetched only to read its attachment list.
            var response = await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().GetTaskAsync(new GetTaskRequest { Id = taskId });
            // A missing task gives an empty list. Only media-item attachments with a reference are
            // kept; the shown name falls back from the media item name to the file name and then
            // to an empty string, and the image flag comes from the file extension.
            return (response.UnwrapValue().GetValueOrDefault()?.Attachments ?? []).OfType<SchedulingMediaItemAttachment>()
                .Where(it => it.MediaItemReference is not null)
                .Select(it => new TaskAttachment(
                    it.MediaItemReference.MediaItemId,
                    string.IsNullOrWhiteSpace(it.MediaItemReference.MediaItemName)
                        ? it.MediaItemReference.FileName ?? ""
                        : it.MediaItemReference.MediaItemName,
                    IsImage(it.MediaItemReference.FileName)))
                .ToList();
        }, nameof(AttachmentsAsync));

    /// <summary>Filen ligger som mediebibliotekselement — oprettes elementet først,
    /// kan det hentes igen senere i stedet for at forsvinde med opgaven.</summary>
    public async Task AttachAsync(int taskId, Stream content, string fileName, string contentType) =>
        await access.Session.CallAsync(async clients =>
        {
            // The stream is uploaded as a new media item first; its name is the file name without
            // extension, and a blank content type becomes application/octet-stream.
            var media = await clients.Resolve<IMediaItemApiServiceAsyncClient>().CreateMediaItemAndUploadAsync(new CreateMediaItemAndUploadCommand
            {
                FileName = fileName,
                MediaItemName = Path.GetFileNameWithoutExtension(fileName),
                MediaType = string.IsNullOrWhiteSpace(contentType) ? "application/octet-stream" : contentType,
                FileRepresentation = content,
            });
            // The id returned by the upload is what links the file to the task in the next call.
            var mediaItemId = media.UnwrapValue();
            // Runs only after the upload has completed, so the media item already exists in the
            // library whether or not this attach succeeds.
            return (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().AddAttachmentToTaskAsync(new AddAttachmentToTaskCommand
            {
                MediaItemId = mediaItemId,
                TaskReference = new TaskReference { Id = taskId },
            })).UnwrapValue();
        }, nameof(AttachAsync));

    /// <summary>
    /// Removes only the link between task and media item; nothing here deletes the media item
    /// itself.
    /// </summary>
    public async Task DetachAsync(int taskId, int mediaItemId) =>
        await access.Session.CallAsync(async clients =>
        {
            (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().DeleteAttachmentFromTaskAsync(new DeleteAttachmentFromTaskCommand
            {
                MediaItemId = mediaItemId,
                TaskReference = new TaskReference { Id = taskId },
            })).EnsureSuccess();
            return true;
        }, nameof(DetachAsync));

    /// <summary>
    /// Compares the lower-cased extension, so "photo.JPG" counts as an image; a null or
    /// extension-less name gives an empty extension and false.
    /// </summary>
    private static bool IsImage(string? fileName) =>
        Path.GetExtension(fileName ?? "").ToLowerInvariant() is ".jpg" or ".png" or ".gif" or ".bmp" or ".jpeg" or ".webp" or ".heic";

    /// <summary>Et afventende "Ny opgave" er en postering i stedet for et svar fra
    /// serveren.</summary>
    public JournalEntry Create(TaskChange change) =>
        journal.Add(CreateKind, entityKey: $"newtask:{change.LocalId}",
            description: change.Title ?? Texts.L("Ny opgave"),
            payload: JsonSerializer.Serialize(change with { TaskId = null }, Json), "{}");

    /// <summary>
    /// Queues an edit under the task's server entity key, the same key OpenChanges looks up. TaskId
    /// is stamped onto the payload so ListAsync can match the edit to its task, and nothing is sent
    /// to the server here.
    /// </summary>
    public JournalEntry Edit(TaskItem task, TaskChange change) =>
        journal.Add(EditKind, entityKey: TaskService.EntityKey(task.Id),
            description: task.Title + ": " + Texts.L("ændret"),
            payload: JsonSerializer.Serialize(change with { TaskId = task.Id }, Json), "{}");

    /// <summary>
    /// A task still only in the queue has no server id to edit, so the edit goes into its waiting
    /// create; what the edit leaves null keeps what the create had.
    /// </summary>
    public void EditQueued(TaskItem task, TaskChange change)
    {
        // Create stores its entries under "newtask:" plus the local id, so this finds the waiting
        // create for the task; each open entry under that key is rewritten in place.
        foreach (var entry in journal.OpenFor($"newtask:{task.LocalId}"))
        {
            // Read and Write share the Json options, so the merged payload round-trips in the same
            // shape.
            var queued = Read(entry.Payload);
            // A null value in the edit keeps the queued value. SetSchedule and SetCustomer are
            // sticky: once true they stay true, and their grouped values come wholly from
            // whichever side set them. Assignees are the queued ones minus the edit's removals
            // plus its additions, keeping the first entry per user id. Fields merge key by key
            // with the edit winning, so queued {a:1,b:2} edited with {b:3} becomes {a:1,b:3}.
            var edited = queued with
            {
                TypeId = change.TypeId ?? queued.TypeId,
                Title = change.Title ?? queued.Title,
                Headline = change.Headline ?? queued.Headline,
                Description = change.Description ?? queued.Description,
                SetSchedule = change.SetSchedule || queued.SetSchedule,
                From = change.SetSchedule ? change.From : queued.From,
                To = change.SetSchedule ? change.To : queued.To,
                IsAllDay = change.SetSchedule ? change.IsAllDay : queued.IsAllDay,
                IsFloating = change.SetSchedule ? change.IsFloating : queued.IsFloating,
                PriorityId = change.PriorityId ?? queued.PriorityId,
                StateId = change.StateId ?? queued.StateId,
                Color = change.Color ?? queued.Color,
                Repeat = change.Repeat ?? queued.Repeat,
                AddAssignees = (queued.AddAssignees ?? [])
                    .Where(it => (change.RemoveAssignees ?? []).All(removed => removed.UserId != it.UserId))
                    .Concat(change.AddAssignees ?? []).DistinctBy(it => it.UserId).ToList(),
                Fields = (queued.Fields ?? new Dictionary<string, string>()).Concat(change.Fields ?? new Dictionary<string, string>())
                    .GroupBy(it => it.Key).ToDictionary(it => it.Key, it => it.Last().Value),
                SetCustomer = change.SetCustomer || queued.SetCustomer,
                CustomerActorId = change.SetCustomer ? change.CustomerActorId : queued.CustomerActorId,
                CustomerName = change.SetCustomer ? change.CustomerName : queued.CustomerName,
            };
            // The journal description follows the merged title and falls back to the localized
            // default text, as Create does.
            journal.Update(entry.Id, Write(edited), edited.Title ?? Texts.L("Ny opgave"));
        }
    }

    public JournalEntry? ToggleDone(TaskItem task, TaskTypeInfo? type)
    {
        // A done task goes back to the type's first open state and an open one moves to its done
        // state. If the type or that state is unknown, null is returned and nothing is queued.
        var wanted = task.IsDone ? type?.FirstOpen : type?.Done;
        return wanted is null ? null : Edit(task, new TaskChange { StateId = wanted.Id });
    }

    /// <summary>Forbinder opgaven med et salgsbilag.</summary>
    public async Task LinkSalesOrderAsync(TaskItem task, int salesOrderId) =>
        await access.Session.CallAsync(async clients => (await clients.Resolve<ISalesOrderTasksApiServiceAsyncClient>()
            .AttachTaskToSalesOrderAsync(new AttachTaskToSalesOrderCommand
            {
                SalesOrderId = salesOrderId,
                Task = new TaskReferenceSource
                {
                    TaskId = task.Id,
                    TaskTypeId = task.TypeId ?? 0,
                    TaskStateId = task.StateId ?? 0,
                    Title = task.Title,
                    StartDate = task.From,
                    EndDate = task.To,
                    IsFloating = task.IsFloating,
                    AssigneeUserId = task.Assignees.FirstOrDefault()?.UserId,
                },
            })).UnwrapValue(),
            nameof(LinkSalesOrderAsync));

    /// <summary>
    /// Returns the queued entries for one server task under the key Edit writes with; queued
    /// creates use the "newtask:" key and are not included.
    /// </summary>
    public IReadOnlyList<JournalEntry> OpenChanges(int taskId) =>
        journal.OpenFor(TaskService.EntityKey(taskId));

    /// <summary>
    /// Both journal readers call this for every open create or edit entry, so one payload that
    /// fails to deserialize makes the whole read throw.
    /// </summary>
    public static TaskChange Read(string payload) => JsonSerializer.Deserialize<TaskChange>(payload, Json);

    /// <summary>
    /// Counterpart of Read, used by EditQueued when it rewrites a queued create.
    /// </summary>
    public static string Write(TaskChange change) => JsonSerializer.Serialize(change, Json);

    /// <summary>Ændringen som serverens modelopdateringer af opgaven.</summary>
    public static List<IModelUpdateContract<CalendarTaskEntity>> Updates(TaskChange change, TaskTypeInfo? type, DateTimeOffset now)
    {
        // All scalar changes share one ChangeTaskModelUpdate, and "changed" records whether any
        // was set, so an empty update is not sent.
        var update = new ChangeTaskModelUpdate();
        var changed = false;
        // The title is included only when TaskId is present. Create clears TaskId, so a queued
        // create's payload never adds a title through this update.
        if (change.Title is { } title && change.TaskId is not null)
        {
            update.Title = Optional.ToOptional(title.Trim());
            changed = true;
        }
        if (change.Description is { } description)
        {
            // Whitespace-only text clears the description. Other text goes through Html, so plain
            // "a" is sent as "<p>a</p>".
            update.Description = new Optional<string> { Value = string.IsNullOrWhiteSpace(description) ? null : Html(description) };
            changed = true;
        }
        if (change.Headline is { } headline)
        {
            // A blank headline clears it on the server; otherwise the trimmed text is sent.
            update.Headline = new Optional<string> { Value = string.IsNullOrWhiteSpace(headline) ? null : headline.Trim() };
            changed = true;
        }
        if (change.SetSchedule)
        {
            // The schedule is sent as a whole. Without a start date the end date is cleared and
            // floating is forced off, so From null with To set still sends ToDate null.
            update.FromDate = new Optional<DateTimeOffset?> { Value = change.From };
            update.ToDate = new Optional<DateTimeOffset?> { Value = change.From is not null ? change.To : null };
            update.IsAllDay = Optional.ToOptional(change.IsAllDay ?? false);
            update.IsFloating = Optional.ToOptional(change.From is not null && (change.IsFloating ?? false));
            changed = true;
        }
        if (change.PriorityId is { } priorityId)
        {
            // A priority id of 0 means no priority and is sent as null, matching how Apply clears
            // the shown priority for 0.
            update.TaskPriorityId = new Optional<int?> { Value = priorityId != 0 ? priorityId : null };
            changed = true;
        }
        if (change.StateId is { } stateId)
        {
            // The state id is sent as given; a null StateId leaves the state untouched.
            update.TaskStateId = new Optional<int?> { Value = stateId };
            changed = true;
        }
        // Only a seven-character "#rrggbb" string is used. The hex after the "#" is split by
        // shifts, so "#102030" gives 0x102030, then red 0x10, green 0x20 and blue 0x30, with alpha
        // set to 100. Other lengths or non-hex text leave the color unchanged.
        if (change.Color is { Length: 7 } color
            && int.TryParse(color.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var rgb))
        {
            update.Color = new Optional<Color> { Value = new Color((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 100) };
            changed = true;
        }

        // List order is the scalar update first, then recurrence, then customer, then field
        // updates.
        var updates = new List<IModelUpdateContract<CalendarTaskEntity>>();
        if (changed)
            updates.Add(update);
        // Recurrence starts at the change's From, or at the caller's now when no start date was
        // given.
        if (change.Repeat is { } repeat)
            updates.Add(RepeatUpdate(repeat, change.From ?? now));
        // A true SetCustomer either links the given actor with its name or, with no actor id,
        // clears the related actor.
        if (change.SetCustomer)
        {
            if (change.CustomerActorId is { } actorId)
                updates.Add(new ChangeTaskRelatedActorFieldsetUpdate
                {
                    ActorId = Optional.ToOptional(actorId),
                    FullName = Optional.ToOptional(change.CustomerName ?? ""),
                });
            else
                updates.Add(new ClearTaskRelatedActorFieldsetUpdate());
        }
        // Fields are matched to the type's definitions by system name. Unknown names, a missing
        // type and values FieldUpdate cannot parse are skipped without error.
        foreach (var (systemName, value) in change.Fields ?? new Dictionary<string, string>())
        {
            var field = type?.Fields.FirstOrDefault(it => it.SystemName == systemName);
            if (field is not null && FieldUpdate(field, value) is { } fieldUpdate)
                updates.Add(fieldUpdate);
        }
        return updates;
    }

    private static IModelUpdateContract<CalendarTaskEntity> RepeatUpdate(TaskRepeat repeat, DateTimeOffset start)
    {
        // The stop kind is chosen by precedence: an end date wins over an occurrence count, and
        // neither means no stop. With both set, the kind says date but the count is still passed
        // in StopRecurrenceAfterNOccurrences.
        var stopKind = repeat.EndsOn is not null ? RecurrenceStopKind.StopRecurrenceOnDate
            : repeat.EndsAfter is not null ? RecurrenceStopKind.StopRecurrenceAfterNOccurrences
            : RecurrenceStopKind.NoRecurrenceStop;
        // The end date becomes local midnight with the local offset for that day, so a date on the
        // other side of a daylight-saving change gets its own offset rather than today's.
        DateTimeOffset? stopOn = repeat.EndsOn is { } endsOn
            ? new DateTimeOffset(endsOn.ToDateTime(TimeOnly.MinValue), TimeZoneInfo.Local.GetUtcOffset(endsOn.ToDateTime(TimeOnly.MinValue)))
            : null;
        // An interval below 1 is raised to 1, so 0 or -2 repeats every period.
        var interval = Math.Max(1, repeat.Interval);
        switch (repeat.Kind)
        {
            // "weekdays" uses every-weekday and leaves NthDay unset, so the interval is ignored;
            // "daily" repeats every Nth day.
            case "daily":
            case "weekdays":
                return new ChangeTaskDailyRecurrenceSettingsModelUpdate
                {
                    DailyRecurrenceSettingsKind = Optional.ToOptional(repeat.Kind == "weekdays"
                        ? DailyRecurrenceSettingsKind.EveryWeekDay
                        : DailyRecurrenceSettingsKind.EveryNthDay),
                    NthDay = repeat.Kind == "weekdays" ? null : Optional.ToOptional(interval),
                    RecurrenceStart = Optional.ToOptional(start),
                    RecurrenceStopKind = Optional.ToOptional(stopKind),
                    StopRecurrenceOn = new Optional<DateTimeOffset?> { Value = stopOn },
                    StopRecurrenceAfterNOccurrences = new Optional<int?> { Value = repeat.EndsAfter },
                };
            // With no days chosen, the weekday of the start in local time is used, so a start on a
            // Tuesday repeats on Tuesdays.
            case "weekly":
                return new ChangeTaskWeeklyRecurrenceSettingsModelUpdate
                {
                    NthWeek = Optional.ToOptional(interval),
                    DaysOfWeek = Optional.ToOptional<List<DayOfWeek>>(repeat.Days.Count > 0
                        ? repeat.Days.ToList()
                        : [start.LocalDateTime.DayOfWeek]),
                    RecurrenceStart = Optional.ToOptional(start),
                    RecurrenceStopKind = Optional.ToOptional(stopKind),
                    StopRecurrenceOn = new Optional<DateTimeOffset?> { Value = stopOn },
                    StopRecurrenceAfterNOccurrences = new Optional<int?> { Value = repeat.EndsAfter },
                };
            // Monthly always repeats on a day number; without DayOfMonth it takes the start's
            // local day, so a start on the 15th repeats on the 15th.
            case "monthly":
                return new ChangeTaskMonthlyRecurrenceSettingsModelUpdate
                {
                    MonthlyRecurrenceSettingsKind = Optional.ToOptional(MonthlyRecurrenceSettingsKind.Day),
                    NthMonth = Optional.ToOptional(interval),
                    NthDay = new Optional<int?> { Value = repeat.DayOfMonth ?? start.LocalDateTime.Day },
                    RecurrenceStart = Optional.ToOptional(start),
                    RecurrenceStopKind = Optional.ToOptional(stopKind),
                    StopRecurrenceOn = new Optional<DateTimeOffset?> { Value = stopOn },
                    StopRecurrenceAfterNOccurrences = new Optional<int?> { Value = repeat.EndsAfter },
                };
            // The month number is cast straight to MonthKind and defaults to the start's local
            // month when none is given.
            case "yearly":
                return new ChangeTaskYearlyRecurrenceSettingsModelUpdate
                {
                    YearlyRecurrenceSettingsKind = Optional.ToOptional(YearlyRecurrenceSettingsKind.DayOfMonth),
                    NthYear = Optional.ToOptional(interval),
                    Month = Optional.ToOptional((MonthKind)(repeat.Month ?? start.LocalDateTime.Month)),
                    NthDay = new Optional<int?> { Value = repeat.DayOfMonth ?? start.LocalDateTime.Day },
                    RecurrenceStart = Optional.ToOptional(start),
                    RecurrenceStopKind = Optional.ToOptional(stopKind),
                    StopRecurrenceOn = new Optional<DateTimeOffset?> { Value = stopOn },
                    StopRecurrenceAfterNOccurrences = new Optional<int?> { Value = repeat.EndsAfter },
                };
            // Any other kind string removes existing recurrence rather than leaving it in place.
            default:
                return new RemoveTaskRecurrenceSettingsModelUpdate();
        }
    }

    private static IModelUpdateContract<CalendarTaskEntity>? FieldUpdate(TaskFieldDefinition field, string value)
    {
        // Blank or whitespace input clears the value, whatever the field kind.
        if (string.IsNullOrWhiteSpace(value))
            return new ClearEavValueModelUpdate { FieldSystemName = field.SystemName };

        // Invariant culture keeps parsing independent of the device language, and dates use the
        // same yyyy-MM-dd form that FieldValue writes.
        var culture = CultureInfo.InvariantCulture;
        switch (field.Kind)
        {
            // String and URL values are trimmed; memo values are kept as typed, whitespace
            // included.
            case "string":
                return new SetStringEavValueModelUpdate { FieldSystemName = field.SystemName, Value = value.Trim() };
            case "url":
                return new SetUrlEavValueModelUpdate { FieldSystemName = field.SystemName, Value = value.Trim() };
            case "memo":
                return new SetMemoEavFieldValueModelUpdate { FieldSystemName = field.SystemName, Value = value };
            // The numeric, date and option cases match only when parsing succeeds; a failed parse
            // falls out of the switch to null.
            case "int" when int.TryParse(value, NumberStyles.Integer, culture, out var number):
                return new SetIntEavValueModelUpdate { FieldSystemName = field.SystemName, Value = number };
            // Commas become dots before parsing, so "12,5" is read as 12.5. A value like "1.234,5"
            // turns into "1.234.5", fails to parse and gives null.
            case "decimal" when decimal.TryParse(value.Replace(',', '.'), NumberStyles.Number, culture, out var amount):
                return new SetDecimalEavValueModelUpdate { FieldSystemName = field.SystemName, Value = amount };
            // Stored as local midnight with that date's local offset, the same way as the
            // recurrence end date.
            case "date" when DateOnly.TryParseExact(value, "yyyy-MM-dd", culture, DateTimeStyles.None, out var date):
                return new SetDateTimeEavValueModelUpdate
                {
                    FieldSystemName = field.SystemName,
                    Value = new DateTimeOffset(date.ToDateTime(TimeOnly.MinValue), TimeZoneInfo.Local.GetUtcOffset(date.ToDateTime(TimeOnly.MinValue))),
                };
            case "bool":
                // Only the exact text "true" sets true; anything else, such as "True" or "yes",
                // sets false.
                return new SetBooleanEavValueModelUpdate { FieldSystemName = field.SystemName, Value = value == "true" };
            // An option value is the option's id as an integer, the form FieldValue produces for
            // options fields.
            case "options" when int.TryParse(value, NumberStyles.Integer, culture, out var option):
                return new SetOptionsEavValueModelUpdate { FieldSystemName = field.SystemName, Value = option };
        }
        // Reached for "other" kinds and for failed parses; Updates skips the field when it gets
        // null.
        return null;
    }

    /// <summary>
    /// Text that contains any "&lt;" is taken as HTML and passed through unchanged. Otherwise blank
    /// lines split the text into paragraphs and single newlines become &lt;br&gt; after encoding,
    /// so "a\n\nb\nc" becomes "&lt;p&gt;a&lt;/p&gt;&lt;p&gt;b&lt;br&gt;c&lt;/p&gt;".
    /// </summary>
    private static string Html(string text) =>
        text.Contains('<', StringComparison.Ordinal)
            ? text
            : string.Join("", text.Replace("\r\n", "\n").Split("\n\n", StringSplitOptions.None)
                .Select(it => "<p>" + WebUtility.HtmlEncode(it).Replace("\n", "<br>") + "</p>"));

    public async Task<IReadOnlyList<TaskTypeInfo>> TypesAsync()
    {
        try
        {
            var types = await access.Session.CallAsync(async clients =>
            {
                // Requests only non-archived types, with states, priorities, basic data, UI fields
                // and assignee settings loaded, which is what Type reads.
                var found = (await clients.Resolve<ITaskTypeApiServiceAsyncClient>().GetTaskTypesAsync(new GetTaskTypesRequest
                {
                    IncludeArchived = Optional.ToOptional(false),
                    PropertiesToLoad = Optional.ToOptional(TaskTypeProperties.TaskStates | TaskTypeProperties.TaskPriorities
                        | TaskTypeProperties.Basic | TaskTypeProperties.UiFields | TaskTypeProperties.AssigneeSettings),
                })).UnwrapValue();
                // Archived types are filtered again on the client, and the rest are ordered by
                // display name, ignoring case, in the current culture.
                return found.Where(it => !it.IsArchived)
                    .OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
                    .Select(Type)
                    .ToList();
            }, nameof(TypesAsync));
            // The "tasks"/"types" cache entry is what Known reads, so KnownTypes, ListAsync and
            // Cached see types only after one successful online load.
            access.Cache.Put("tasks", "types", JsonSerializer.Serialize(types, Json));
            return types;
        }
        catch (OfflineException)
        {
            // Offline, the last cached types are returned; with none cached the result is empty.
            var cached = access.Cache.Get("tasks", "types");
            return cached is null ? [] : JsonSerializer.Deserialize<List<TaskTypeInfo>>(cached.Payload, Json) ?? [];
        }
    }

    public async Task<TaskList> ListAsync(string scope, bool withDone, string? search)
    {
        // The cache key joins scope, done flag and search, and Cached builds the same string, so
        // the two must stay in step. A null search and an empty one both end the key with an
        // underscore.
        var key = $"{scope}_{withDone}_{search}";
        IReadOnlyList<TaskItem> tasks;
        DateTimeOffset? fetchedAt;
        try
        {
            // With no login the user id is 0, and the "mine" and "created" scopes then filter on
            // that.
            var me = access.Session.Login?.UserId ?? 0;
            tasks = await access.Session.CallAsync<IReadOnlyList<TaskItem>>(async clients =>
            {
                var request = new GetTasksPageRequest
                {
                    Offset = 0,
                    Count = PageSize,
                    SearchPattern = string.IsNullOrWhiteSpace(search) ? null : Optional.ToOptional(search.Trim()),
                    SortInfo = [new TaskSortInfo { SortProperty = TaskSortProperty.Title, SortDirection = SortDirection.Ascending }],
                };
                // An unknown scope adds no filter, so every task is requested.
                switch (scope)
                {
                    case "mine": request.AssigneeUserId = Optional.ToOptional(me); break;
                    case "created": request.CreatedBy = Optional.ToOptional(me); break;
                    case "unassigned": request.Assignee = Optional.ToOptional(new Assignee { Kind = AssigneeKind.Unassigned }); break;
                }
                // Without done tasks, only to-do and in-progress states are requested.
                if (!withDone)
                    request.TaskStateKinds = Optional.ToOptional<IList<TaskStateKind>>([TaskStateKind.ToDo, TaskStateKind.InProgress]);

                // Pages of 100 are read until a short page comes back or the 300 cap is reached:
                // offsets 0, 100 and 200 at most. A full page at offset 200 still ends the loop,
                // because offset then reaches 300.
                var entries = new List<CalendarTask>();
                var offset = 0;
                while (offset < MaxListed)
                {
                    request.Offset = offset;
                    var page = (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().GetTasksPageAsync(request)).UnwrapValue();
                    entries.AddRange(page.Entries);
                    if (page.Entries.Count < PageSize)
                        break;
                    offset += PageSize;
                }
                // With done tasks included, a done task is kept only if it was completed within
                // the last 14 days of local time. Without them every entry passes, because the
                // request already left done states out.
                return entries.Where(it => !withDone || it.TaskState?.TaskStateKind is not TaskStateKind.Done
                        || it.CompletedAt is { } doneAt && doneAt > time.GetLocalNow().AddDays(-14))
                    .Select(Item).ToList();
            }, nameof(ListAsync));

            // Set only after a successful fetch; offline it comes from the cache entry instead.
            fetchedAt = time.GetLocalNow();

            access.Cache.Put("tasks", key, JsonSerializer.Serialize(tasks, Json));
        }
        catch (OfflineException)
        {
            // On OfflineException the list and its fetched time come from the cache under the same
            // key; with no entry the list is empty and the time is null.
            var cached = access.Cache.Get("tasks", key);
            tasks = cached is null ? [] : JsonSerializer.Deserialize<List<TaskItem>>(cached.Payload, Json) ?? [];
            fetchedAt = cached?.FetchedAt;
        }

        // Types come from the cache so queued items can show type, state and priority names.
        var types = Known();
        // Every open create or edit entry is read once and shared by both passes below.
        var pending = journal.OpenEntries().Where(it => it.Kind is CreateKind or EditKind)
            .Select(it => (it.Kind, Change: Read(it.Payload))).ToList();
        // Creates that already carry a CreatedTaskId are left out; only those still without one
        // are shown as local items.
        var creates = pending.Where(it => it.Kind == CreateKind && it.Change.CreatedTaskId is null)
            .Select(it => Local(it.Change, types)).ToList();
        // Each task folds in its matching edits in journal order, so a later edit's non-null
        // values override an earlier one's.
        var changed = tasks.Select(task => pending.Where(it => it.Kind == EditKind && it.Change.TaskId == task.Id)
            .Aggregate(task, (current, edit) => Apply(current, edit.Change, types))).ToList();
        // Queued creates are listed before server tasks.
        return new TaskList([.. creates, .. changed], fetchedAt);
    }

    public async Task<TaskItem?> GetAsync(int taskId) =>
        await access.Session.CallAsync(async clients =>
        {
            var task = await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().GetTaskAsync(new GetTaskRequest { Id = taskId });
            // Returns null when the server result holds no task.
            return task.UnwrapValue().GetValueOrDefault() is { } item ? Item(item) : null;
        }, nameof(GetAsync));

    /// <summary>
    /// Reads only the cached types and never calls the server.
    /// </summary>
    public IReadOnlyList<TaskTypeInfo> KnownTypes() => Known();

    /// <summary>
    /// Builds the same view as ListAsync from the cache alone. It returns null when this key was
    /// never cached, so a caller can tell "not cached" from an empty list.
    /// </summary>
    public IReadOnlyList<TaskItem>? Cached(string scope, bool withDone, string? search)
    {
        var cached = access.Cache.Get("tasks", $"{scope}_{withDone}_{search}");
        if (cached is null)
            return null;

        var types = Known();
        var tasks = JsonSerializer.Deserialize<List<TaskItem>>(cached.Payload, Json) ?? [];
        var pending = journal.OpenEntries().Where(it => it.Kind is CreateKind or EditKind)
            .Select(it => (it.Kind, Change: Read(it.Payload))).ToList();
        var creates = pending.Where(it => it.Kind == CreateKind && it.Change.CreatedTaskId is null)
            .Select(it => Local(it.Change, types));
        var changed = tasks.Select(task => pending.Where(it => it.Kind == EditKind && it.Change.TaskId == task.Id)
            .Aggregate(task, (current, edit) => Apply(current, edit.Change, types)));
        return creates.Concat(changed).ToList();
    }

    /// <summary>Virksomhedsopgaver for en kunde — dem der følger kunden (kunden er aktør).</summary>
    public async Task<IReadOnlyList<TaskItem>> CustomerTasksAsync(int customerId) =>
        await access.Session.CallAsync<IReadOnlyList<TaskItem>>(async clients =>
        {
            // Only one page is read, so at most 100 tasks related to the customer actor come back,
            // ordered by title descending.
            var page = (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().GetTasksPageAsync(new GetTasksPageRequest
            {
                Offset = 0,
                Count = PageSize,
                RelatedActorIds = Optional.ToOptional<IList<int>>(new List<int> { customerId }),
                SortInfo = [new TaskSortInfo { SortProperty = TaskSortProperty.Title, SortDirection = SortDirection.Descending }],
            })).UnwrapValue();
            return page.Entries.Select(Item).ToList();
        }, nameof(CustomerTasksAsync));

    /// <summary>Opgaver knyttet til et tilbud.</summary>
    public async Task<IReadOnlyList<TaskItem>> QuoteTasksAsync(int quoteId) =>
        await access.Session.CallAsync<IReadOnlyList<TaskItem>>(async clients =>
        {
            // Same single-page limit, here filtered by the related entity type "SalesOrderQuote"
            // and the quote id.
            var page = (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().GetTasksPageAsync(new GetTasksPageRequest
            {
                Offset = 0,
                Count = PageSize,
                RelatedEntityType = Optional.ToOptional("SalesOrderQuote"),
                RelatedEntityId = Optional.ToOptional(quoteId),
                SortInfo = [new TaskSortInfo { SortProperty = TaskSortProperty.Title, SortDirection = SortDirection.Descending }],
            })).UnwrapValue();
            return page.Entries.Select(Item).ToList();
        }, nameof(QuoteTasksAsync));

    /// <summary>
    /// Returns an empty list when types were never cached.
    /// </summary>
    private IReadOnlyList<TaskTypeInfo> Known()
    {
        var cached = access.Cache.Get("tasks", "types");
        return cached is null ? [] : JsonSerializer.Deserialize<List<TaskTypeInfo>>(cached.Payload, Json) ?? [];
    }

    /// <summary>
    /// Builds a display item for a queued create. It has id 0 and keeps the local id last, takes
    /// its state from the change or else the type's first open state, and takes its color from the
    /// change, then the type, then the fallback string.
    /// </summary>
    private static TaskItem Local(TaskChange change, IReadOnlyList<TaskTypeInfo> types)
    {
        var type = types.FirstOrDefault(it => it.Id == change.TypeId);
        var priority = type?.Priorities.FirstOrDefault(it => it.Id == change.PriorityId);
        var state = type?.States.FirstOrDefault(it => it.Id == change.StateId) ?? type?.FirstOpen;
        return new TaskItem(0, change.Title ?? "", change.Headline, change.Description, change.TypeId, type?.Name,
            change.Color ?? type?.Color ?? "#3b82f6", state?.Id, state?.Name, state?.Kind ?? TaskStateKind.ToDo,
            priority?.Id, priority?.Name, priority?.Kind, change.From, change.To,
            change.IsAllDay ?? false, change.IsFloating ?? false, change.Repeat ?? TaskRepeat.None,
            change.AddAssignees ?? [], null, null, null, 0,
            change.Fields ?? new Dictionary<string, string>(), 0, change.LocalId);
    }

    /// <summary>
    /// Patches a server task with one queued edit. The lookup uses the task's own type, so a state
    /// or priority id not found in that type leaves the shown state or priority unchanged.
    /// </summary>
    private static TaskItem Apply(TaskItem task, TaskChange change, IReadOnlyList<TaskTypeInfo> types)
    {
        var type = types.FirstOrDefault(it => it.Id == task.TypeId);
        var status = change.StateId is { } stateId ? type?.States.FirstOrDefault(it => it.Id == stateId) : null;
        var priority = change.PriorityId is { } priorityId ? type?.Priorities.FirstOrDefault(it => it.Id == priorityId) : null;
        // A null PriorityId is not 0, so it keeps the current priority, while 0 clears id, name
        // and kind. Schedule values are replaced only when SetSchedule is set, and fields merge
        // with the edit's values winning.
        return task with
        {
            Title = change.Title ?? task.Title,
            Headline = change.Headline ?? task.Headline,
            Description = change.Description ?? task.Description,
            From = change.SetSchedule ? change.From : task.From,
            To = change.SetSchedule ? change.To : task.To,
            IsAllDay = !change.SetSchedule ? task.IsAllDay : change.IsAllDay ?? false,
            IsFloating = !change.SetSchedule ? task.IsFloating : change.IsFloating ?? false,
            StateId = status?.Id ?? task.StateId,
            StateName = status?.Name ?? task.StateName,
            StateKind = status?.Kind ?? task.StateKind,
            PriorityId = change.PriorityId != 0 ? priority?.Id ?? task.PriorityId : null,
            PriorityName = change.PriorityId != 0 ? priority?.Name ?? task.PriorityName : null,
            PriorityKind = change.PriorityId != 0 ? priority?.Kind ?? task.PriorityKind : null,
            Color = change.Color ?? task.Color,
            Repeat = change.Repeat ?? task.Repeat,
            Assignees = task.Assignees
                .Where(it => (change.RemoveAssignees ?? []).All(removed => removed.UserId != it.UserId))
                .Concat(change.AddAssignees ?? [])
                .DistinctBy(it => it.UserId)
                .ToList(),
            Fields = change.Fields is { Count: > 0 }
                ? task.Fields.Concat(change.Fields).GroupBy(it => it.Key).ToDictionary(it => it.Key, it => it.Last().Value)
                : task.Fields,
        };
    }

    /// <summary>
    /// Priorities are ordered by kind, with kindless ones last. UI fields keep their configured
    /// order, and non-EAV fields drop out because Field returns null. The assignee type comes from
    /// the first assignee setting only.
    /// </summary>
    private static TaskTypeInfo Type(TaskType type) => new(
        type.Id,
        type.DisplayName,
        Hex(type.DefaultColor?.Color),
        type.ExpectedDurationMinutes,
        type.AssigneeSettings?.FirstOrDefault()?.AssigneeType?.Id,
        (type.TaskStates ?? []).Select(it => new CalendarState(it.Id, it.DisplayName, it.TaskStateKind)).ToList(),
        (type.TaskPriorities ?? []).Select(it => new TaskPriorityOption(it.Id, it.DisplayName, it.Kind))
            .OrderBy(it => it.Kind is { } kind ? (int)kind : int.MaxValue).ToList(),
        (type.UiFields ?? []).OrderBy(it => it.Order).Select(it => Field(it.Field, it.IsRequired))
            .OfType<TaskFieldDefinition>().ToList(),
        type.IsDatesRequired,
        type.IsTaskStateRequired,
        type.IsTaskPriorityRequired,
        type.IsRecurrenceSettingsAllowed,
        type.IsManualTaskStatesEditingAllowed);

    private static TaskFieldDefinition? Field(IDataField field, bool isRequired)
    {
        // Only EAV fields are supported; anything else returns null and is filtered out by Type.
        if (field is not EavField eav)
            return null;

        // Unknown EAV types map to "other", which FieldUpdate never turns into an update.
        var kind = eav.Type?.SystemName switch
        {
            "String" => "string",
            "Url" => "url",
            "Memo" => "memo",
            "Int" => "int",
            "Decimal" => "decimal",
            "DateTime" => "date",
            "Boolean" => "bool",
            "Options" => "options",
            _ => "other",
        };
        // Only options fields carry options, in their configured order; other fields get an empty
        // list.
        var options = (eav as EavOptionsField)?.Options?
            .OrderBy(it => it.Order)
            .Select(it => new TaskFieldOption(it.Id, it.DisplayName))
            .ToList() ?? [];
        // A blank display name falls back to the system name.
        return new TaskFieldDefinition(eav.SystemName,
            string.IsNullOrWhiteSpace(eav.DisplayName) ? eav.SystemName : eav.DisplayName,
            kind, isRequired, options);
    }

    private static TaskItem Item(CalendarTask task)
    {
        // The task's own color wins over its type's default, and Hex then maps a missing or fully
        // transparent color to the fallback string.
        var color = task.Color?.Color ?? task.TaskType?.DefaultColor?.Color;
        // The sales-order fieldset takes precedence; without it, a related entity of type
        // "SalesOrder" supplies the id and identifier.
        var salesOrder = task.SalesOrderFieldset;
        return new TaskItem(
            task.Id,
            task.Title ?? "",
            string.IsNullOrWhiteSpace(task.Headline) ? null : task.Headline,
            task.Description,
            task.TaskType?.Id,
            task.TaskType?.DisplayName,
            Hex(color),
            task.TaskState?.Id,
            task.TaskState?.DisplayName,
            task.TaskState?.TaskStateKind ?? TaskStateKind.ToDo,
            task.TaskPriority?.Id,
            task.TaskPriority?.DisplayName,
            task.TaskPriority?.Kind,
            task.Schedule?.FromDate,
            task.Schedule?.ToDate,
            task.Schedule?.IsAllDay ?? false,
            task.IsFloating,
            Repeat(task.RecurrenceSettings),
            (task.Assignees ?? []).Select(it => new CalendarAssignee(it.UserId, it.AssigneeType?.Id ?? 0)).ToList(),
            salesOrder is not null
                ? salesOrder.SalesOrderId
                : task.RelatedEntity?.EntityType == "SalesOrder" ? task.RelatedEntity.EntityId : null,
            salesOrder?.Identifier ?? (task.RelatedEntity?.EntityType == "SalesOrder" ? task.RelatedEntity.EntityIdentifier : null),
            salesOrder?.CustomerFullName ?? task.RelatedActorFieldset?.FullName,
            task.CreatedBy,
            (task.EavFields ?? []).Where(it => it.Field is not null).ToDictionary(it => it.Field.SystemName, FieldValue),
            task.Attachments?.Count ?? 0,
            null)
        {
            // The related actor fieldset wins for the customer actor id, and the sales order's
            // customer is used only without it. Quote id and identifier come from a related entity
            // of type "SalesOrderQuote".
            CustomerActorId = task.RelatedActorFieldset is { } actor ? actor.ActorId : salesOrder?.CustomerActorId,
            QuoteId = task.RelatedEntity?.EntityType == "SalesOrderQuote" ? task.RelatedEntity.EntityId : null,
            Quote = task.RelatedEntity?.EntityType == "SalesOrderQuote" ? task.RelatedEntity.EntityIdentifier : null,
            CreatedAt = task.CreatedAt,
        };
    }

    /// <summary>
    /// Takes the first non-null value in a fixed order: string, memo, int (only for options and int
    /// fields), decimal, date as local yyyy-MM-dd, boolean as "true" or "false", and last the item
    /// values joined with ", ". These forms match what FieldUpdate parses back.
    /// </summary>
    private static string? FieldValue(EavFieldValue value) =>
        value.StringValue
        ?? value.MemoValue
        ?? (value.Field is EavOptionsField or EavIntField ? value.IntValue?.ToString(CultureInfo.InvariantCulture) : null)
        ?? value.DecimalValue?.ToString(CultureInfo.InvariantCulture)
        ?? value.DateValue?.LocalDateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
        ?? (value.BooleanValue is { } flag ? (flag ? "true" : "false") : null)
        ?? (value.ItemValues is { Count: > 0 } items ? string.Join(", ", items.Select(it => it.StringValue)) : null);

    private static TaskRepeat Repeat(IRecurrenceSettings? settings)
    {
        // An end date is reported only when the stop kind is "on date" and a count only when it is
        // "after N", so values left under another stop kind are dropped.
        static DateOnly? Ends(RecurrenceStopKind kind, DateTimeOffset? on) =>
            kind == RecurrenceStopKind.StopRecurrenceOnDate && on is { } date ? DateOnly.FromDateTime(date.LocalDateTime) : null;

        static int? After(RecurrenceStopKind kind, int? count) =>
            kind == RecurrenceStopKind.StopRecurrenceAfterNOccurrences ? count : null;

        // Maps each server settings type back to the kind strings RepeatUpdate accepts. A missing
        // daily NthDay reads as 1, and any other or null settings give TaskRepeat.None.
        return settings switch
        {
            DailyRecurrenceSettings daily => new TaskRepeat(
                daily.DailyRecurrenceSettingsKind == DailyRecurrenceSettingsKind.EveryWeekDay ? "weekdays" : "daily",
                daily.NthDay ?? 1, [], null, null,
                Ends(daily.RecurrenceStopKind, daily.StopRecurrenceOn),
                After(daily.RecurrenceStopKind, daily.StopRecurrenceAfterNOccurrences)),
            WeeklyRecurrenceSettings weekly => new TaskRepeat(
                "weekly", weekly.NthWeek, weekly.DaysOfWeek ?? [], null, null,
                Ends(weekly.RecurrenceStopKind, weekly.StopRecurrenceOn),
                After(weekly.RecurrenceStopKind, weekly.StopRecurrenceAfterNOccurrences)),
            MonthlyRecurrenceSettings monthly => new TaskRepeat(
                "monthly", monthly.NthMonth, [], monthly.NthDay, null,
                Ends(monthly.RecurrenceStopKind, monthly.StopRecurrenceOn),
                After(monthly.RecurrenceStopKind, monthly.StopRecurrenceAfterNOccurrences)),
            YearlyRecurrenceSettings yearly => new TaskRepeat(
                "yearly", yearly.NthYear, [], yearly.NthDay, (int)yearly.Month,
                Ends(yearly.RecurrenceStopKind, yearly.StopRecurrenceOn),
                After(yearly.RecurrenceStopKind, yearly.StopRecurrenceAfterNOccurrences)),
            _ => TaskRepeat.None,
        };
    }

    /// <summary>
    /// Only a color with alpha above 0 is used, written as lower-case two-digit hex per channel, so
    /// red 16, green 32, blue 48 gives "#102030".
    /// </summary>
    private static string Hex(Color? color) =>
        color is not null && color.Alpha > 0
            ? $"#{color.Red:x2}{color.Green:x2}{color.Blue:x2}"
            : "#3b82f6";
}
