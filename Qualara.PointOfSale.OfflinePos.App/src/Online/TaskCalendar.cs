/*
 * Reads the calendar's tasks, people, task types, shifts and logged time from the server through
 * the register's session, and sends task changes back. Most read methods follow one pattern: they
 * call the server inside access.Session.CallAsync and store the serialized result in access.Cache
 * under a "calendar" key. On OfflineException they deserialize that same key instead, or return an
 * empty result if nothing was stored. Private helpers turn server tasks and occurrences into
 * CalendarItem records, put the logged-in user first in people lists, and build colour strings.
 * The write methods (move, create, delete) catch no OfflineException, so it reaches their caller.
 */
using System.Text.Json;
using System.Globalization;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Color;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Kalenderoversigtens opgaver, personer og opgavetyper fra serveren.
///
/// Offline vises det sidst hentede for samme periode. For perioder, der ikke
/// er åbnet før, findes der intet i cachen.
/// </summary>
public sealed class TaskCalendar
{
   /// <summary>
   /// Web defaults give camelCase names and case-insensitive reading. Every cache write and read in
   /// the class uses this one instance, so stored payloads always round-trip with the same
   /// settings.
   /// </summary>
   private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

   /// <summary>
   /// Supplies the cache, the server session and the logged-in state that every method uses.
   /// </summary>
   private readonly RegisterAccess access;
   /// <summary>
   /// Used only to stamp a fetched period with the local time it was fetched.
   /// </summary>
   private readonly TimeProvider time;

   public TaskCalendar(RegisterAccess access, TimeProvider time)
   {
       this.access = access;
       this.time = time;
   }

   /// <summary>
   /// Reads only the cache and never calls the server. It returns what PeopleAsync last stored, or
   /// an empty list if PeopleAsync has never succeeded.
   /// </summary>
   public IReadOnlyList<CalendarPerson> KnownPeople()
   {
       var cached = access.Cache.Get("calendar", "people");
       // Both a missing cache entry and a payload that deserializes to null give an empty list.
       return cached is null
           ? []
           : Ordered(JsonSerializer.Deserialize<List<CalendarPerson>>(cached.Payload, Json) ?? []);
   }

   /// <summary>Navnene fra cachen; de manglende hentes fra serveren, når kassen er logget ind.</summary>
   public async Task<IReadOnlyDictionary<int, string>> NamesAsync(IReadOnlyCollection<int> userIds)
   {
       // Each name is cached as its plain text under "calendar_user" and its id, not as JSON.
       // Because the cache is checked first, a name already cached is never fetched again here,
       // even if it has changed on the server.
       var names = new Dictionary<int, string>();
       foreach (var id in userIds)
       {
           var cached = access.Cache.Get("calendar_user", id.ToString(CultureInfo.InvariantCulture));
           if (cached is not null) names[id] = cached.Payload;
       }

       var missing = userIds.Where(it => !names.ContainsKey(it)).ToList();
       // Returns early without a server call when every id was cached or the register is not
       // logged in. In that case the dictionary may lack some of the requested ids.
       if (missing.Count == 0 || !access.IsLoggedIn) return names;

       try
       {
           // All missing ids are sent in one GetUsersAsync call rather than one call per person.
           var users = await access.Session.CallAsync(async (IAppContainer clients) =>
           {
               var response = await clients.Resolve<IUserApiServiceAsyncClient>().GetUsersAsync(
                   new GetUsersRequest { Ids = Optional.ToOptional<IList<int>>(missing) });
               // OfType<User> drops entries that have no value, so an id the server cannot resolve
               // stays absent from the result.
               return response.UnwrapValue().Select(it => it.GetValueOrDefault()).OfType<User>().ToList();
           });
           foreach (var user in users)
           {
               names[user.Id] = Name(user);
               // Caching each resolved name means later calls, including offline ones, find it
               // without asking the server.
               access.Cache.Put("calendar_user", user.Id.ToString(CultureInfo.InvariantCulture), names[user.Id]);
           }
       }
       catch (OfflineException)
       {
           // Ellers vises personhenvisningen bare uden navn.
       }

       return names;
   }

   /// <summary>
   /// De personer, der kan have en opgave tildelt.
   /// </summary>
   public async Task<IReadOnlyList<CalendarPerson>> PeopleAsync()
   {
       // Makes two server calls in sequence: first the assignee options, then the users those
       // options refer to.
       try
       {
           var people = await access.Session.CallAsync(async (IAppContainer clients) =>
           {
               var optionsResponse = await clients.Resolve<ITaskAssigneeOptionApiServiceAsyncClient>().GetTaskAssigneeOptionsAsync(
                   new GetTaskAssigneeOptionsRequest());
               var options = optionsResponse.UnwrapValue();

               var ids = options.Select(it => it.UserId).Distinct().ToList();
               // With no options, the user call is skipped. The empty list is still cached by the
               // Put below.
               if (ids.Count == 0) return new List<CalendarPerson>();

               var usersResponse = await clients.Resolve<IUserApiServiceAsyncClient>().GetUsersAsync(
                   new GetUsersRequest { Ids = Optional.ToOptional<IList<int>>(ids) });
               // Deleted, disabled and scrambled users are left out, so options that point at them
               // produce no person.
               var users = usersResponse.UnwrapValue()
                   .Select(it => it.GetValueOrDefault())
                   .OfType<User>()
                   .Where(it => !it.IsDeleted && !it.IsDisabled && !it.IsScrambled)
                   .ToDictionary(it => it.Id);

               // Sorting by Order before DistinctBy means a user listed twice keeps the position
               // of the lower Order. For example, options (user 5, order 2) and (user 5, order 1)
               // give one entry for user 5 at position 1.
               return options
                   .OrderBy(it => it.Order)
                   .Where(it => users.ContainsKey(it.UserId))
                   .Select(it => new CalendarPerson(it.UserId, Name(users[it.UserId])))
                   .DistinctBy(it => it.UserId)
                   .ToList();
           });

           // The cache keeps the server's order. Ordered is applied again on every read, so
           // whoever is logged in at read time is moved to the front.
           access.Cache.Put("calendar", "people", JsonSerializer.Serialize(people, Json));
           return Ordered(people);
       }
       catch (OfflineException)
       {
           var cached = access.Cache.Get("calendar", "people");
           return cached is null
               ? []
               : Ordered(JsonSerializer.Deserialize<List<CalendarPerson>>(cached.Payload, Json) ?? []);
       }
   }

   /// <summary>
   /// Loads tasks from `from` up to the start of `to`, so `to` is exclusive. For the people in
   /// userIds it also loads work schedules and daily logged minutes.
   /// </summary>
   public async Task<CalendarPeriod> PeriodAsync(DateOnly from, DateOnly to, IReadOnlyList<int> userIds)
   {
       // The key is made from the two dates only. userIds is not part of it, so the cached period
       // for a date range holds the shifts and worklogs of whichever people were asked for last.
       var key = $"{from:yyyy-MM-dd}_{to:yyyy-MM-dd}";

       try
       {
           // Both ends become local midnight. Passing `to` through Start makes it an exclusive
           // end: Monday to the following Monday covers seven days.
           var start = Start(from);
           var end = Start(to);

           var period = await access.Session.CallAsync(async (IAppContainer clients) =>
           {
               var response = await clients.Resolve<ICalendarTaskOccurrenceApiServiceAsyncClient>().GetTasksOccurrencesForDateRangeAsync(
                   new GetTasksOccurrencesForDateRangeRequest
                   {
                       FromDate = start,
                       ToDate = end,
                       GetTasks = true,
                       PropertiesToLoad = TaskProperties.Basic
                   });
               var result = response.UnwrapValue();
               // ToDictionary throws if the response lists the same task id twice.
               var tasks = result.CalendarTasks.ToDictionary(it => it.Id);

               // One call checks running timers for every task in the period.
               var running = await RunningTimersAsync(clients, tasks.Keys.ToList());

               // Occurrences whose task is missing from the response are dropped. Item always sets
               // IsTimerRunning to false, so the `with` expression fills in the real value here.
               var items = result.CalendarTasksOccurrences
                   .Where(it => tasks.ContainsKey(it.TaskId))
                   .Select(it => Item(it, tasks[it.TaskId]) with { IsTimerRunning = running.Contains(it.TaskId) })
                   .ToList();

               // Id 0 is removed because this class uses 0 for "no person". Duplicates are removed
               // so each person is asked for only once.
               var people = userIds.Where(it => it != 0).Distinct().ToList();
               var shifts = new List<CalendarShift>();
               var logged = new Dictionary<string, int>();

               // With no people, the period carries empty shifts and logged-time collections, and
               // both calls are skipped.
               if (people.Count > 0)
               {
                   // The schedule period runs from midnight of `from` to one tick before midnight
                   // of `to`. This is the same exclusive end as the task request, but as plain
                   // DateTime values without an offset.
                   var scheduleResponse = await clients.Resolve<ITaskAssigneeOptionApiServiceAsyncClient>().GetTaskAssigneeWorkScheduleAsync(
                       new GetTaskAssigneeWorkScheduleRequest
                       {
                           UserIds = people,
                           Period = new Qualara.Core.Contract.Api.Range<DateTime>(from.ToDateTime(TimeOnly.MinValue), to.ToDateTime(TimeOnly.MinValue).AddTicks(-1))
                       });
                   // Start and end times become minutes after midnight, so 08:30 becomes 8*60+30 =
                   // 510. Seconds are dropped, and a missing time stays null.
                   shifts.AddRange(scheduleResponse.UnwrapValue().Select(it => new CalendarShift(
                       it.UserId,
                       DateOnly.FromDateTime(it.Date),
                       it.StartTime is { } startTime ? startTime.Hours * 60 + startTime.Minutes : null,
                       it.EndTime is { } endTime ? endTime.Hours * 60 + endTime.Minutes : null,
                       it.MinutesPerDay)));

                   var worklogsResponse = await clients.Resolve<ITaskWorklogApiServiceAsyncClient>().GetUsersWorklogsDailySummaryAsync(
                       new GetUsersWorklogsDailySummaryRequest
                       {
                           UserIds = people,
                           Period = new Qualara.Core.Contract.Api.Range<DateTimeOffset>(start, end.AddTicks(-1))
                       });
                   // Each summary is keyed by its user and the local date of StartOfDate. If two
                   // summaries produce the same key, the later one overwrites the earlier.
                   foreach (var day in worklogsResponse.UnwrapValue())
                       logged[CalendarPeriod.LoggedKey(day.UserId, DateOnly.FromDateTime(day.StartOfDate.LocalDateTime))] = day.TotalLoggedMinutes;
               }

               // The fetch time travels with the period into the cache, so an offline copy still
               // shows when it was fetched.
               return new CalendarPeriod(items, shifts, logged, time.GetLocalNow(), IsOffline: false);
           });

           access.Cache.Put("calendar", key, JsonSerializer.Serialize(period, Json));
           return period;
       }
       catch (OfflineException)
       {
           var cached = access.Cache.Get("calendar", key);
           if (cached is not null)
           {
               // A cached period is returned with its original fetch time, only marked as offline.
               var period = JsonSerializer.Deserialize<CalendarPeriod>(cached.Payload, Json);
               if (period is not null) return period with { IsOffline = true };
           }

           // With nothing cached, the result is empty and its timestamp is
           // DateTimeOffset.MinValue, which tells it apart from any real fetch.
           return new CalendarPeriod([], [], new Dictionary<string, int>(), DateTimeOffset.MinValue, IsOffline: true);
       }
   }

   /// <summary>De spontane — ingen fast tid.</summary>
   public async Task<IReadOnlyList<CalendarItem>> NotScheduledAsync()
   {
       // Only the first page of up to 200 unscheduled occurrences is requested. Any beyond that
       // are not shown.
       try
       {
           var items = await access.Session.CallAsync(async (IAppContainer clients) =>
           {
               var response = await clients.Resolve<ICalendarTaskOccurrenceApiServiceAsyncClient>().GetNotScheduledTasksOccurrencesPageAsync(
                   new GetNotScheduledTasksOccurrencesPageRequest
                   {
                       Offset = 0,
                       Count = 200,
                       PropertiesToLoad = TaskProperties.Basic
                   });

               var result = response.UnwrapValue();
               var tasks = result.Tasks.ToDictionary(it => it.Id);
               return result.Occurrences
                   .Where(it => tasks.ContainsKey(it.TaskId))
                   .Select(it => Item(it, tasks[it.TaskId]))
                   .ToList();
           });

           // These items never have a running-timer check, so IsTimerRunning stays false for all
           // of them.
           access.Cache.Put("calendar", "notscheduled", JsonSerializer.Serialize(items, Json));
           return items;
       }
       catch (OfflineException)
       {
           var cached = access.Cache.Get("calendar", "notscheduled");
           return cached is null
               ? []
               : JsonSerializer.Deserialize<List<CalendarItem>>(cached.Payload, Json) ?? [];
       }
   }

   /// <summary>Flyt en opgave på kalenderen: til et andet tidspunkt og/eller en anden person.</summary>
   public async Task MoveAsync(CalendarItem item, DateTimeOffset? from, bool floating, int? fromUserId, int? toUserId)
   {
       // En gentagen opgave flyttes som den ene forekomst, der ses — kun i tid og hos samme person.
       if (item.IsRecurring)
       {
           // A recurring occurrence must get a concrete time and cannot become floating. The
           // pattern also binds `at` for the update below.
           if (from is not { } at || floating)
               throw new InvalidOperationException(Texts.L("En gentagen opgave flyttes til et tidspunkt, én gang ad gangen."));
           // A null target, or the same person as before, is allowed. Any other person is rejected
           // before a server call is made.
           if (toUserId is { } other && other != fromUserId)
               throw new InvalidOperationException(Texts.L("En gentagen opgave flyttes kun i tid - den bliver hos samme person."));

           // Only the occurrence named by task id and occurrence date changes, and the task's
           // other occurrences stay where they are. The end is the new start plus item.Minutes, so
           // the length is kept: at 09:00 with 45 minutes, it ends at 09:45.
           await access.Session.CallAsync(async (IAppContainer clients) =>
           {
               var response = await clients.Resolve<ICalendarTaskOccurrenceApiServiceAsyncClient>().UpdateTaskOccurrenceAsync(
                   new UpdateTaskOccurrenceCommand
                   {
                       OccurrenceReference = new TaskOccurrenceReference { TaskId = item.TaskId, OccurrenceDate = item.OccurrenceDate },
                       IsAllDay = false.ToOptional(),
                       FromDate = at.ToOptional(),
                       ToDate = new Optional<DateTimeOffset?> { Value = at.AddMinutes(item.Minutes) }
                   });
               return response.UnwrapValue();
           });
           // Skips the task-level update below, which would otherwise move every occurrence.
           return;
       }

       // A null `from` clears both dates and unschedules the task. A floating move keeps the start
       // but sends no end. IsFloating can only be true when a start is given.
       var update = new ChangeTaskModelUpdate
       {
           IsAllDay = false.ToOptional(),
           IsFloating = (from is not null && floating).ToOptional(),
           FromDate = new Optional<DateTimeOffset?> { Value = from },
           ToDate = new Optional<DateTimeOffset?> { Value = from is { } start && !floating ? start.AddMinutes(item.Minutes) : null }
       };

       // Skiftes person, fjernes den gamle, og den nye tilføjes i samme omgang.
       TaskWithAssigneeChanges? changes = toUserId is { } to && toUserId != fromUserId
           ? AssigneeChanges(item, fromUserId ?? 0, to)
           : null;

       // The time update is sent first and the assignee change only after it. If the update's
       // EnsureSuccess throws, the assignees are not touched.
       await access.Session.CallAsync(async (IAppContainer clients) =>
       {
           var tasks = clients.Resolve<ICalendarTaskApiServiceAsyncClient>();
           (await tasks.UpdateTaskAsync(
               new UpdateTaskCommand { EntityId = item.TaskId, ModelUpdates = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<CalendarTaskEntity>> { update } }
           )).EnsureSuccess();

           if (changes is not null)
           {
               (await tasks.ChangeAssigneesOfTasksAsync(
                   new ChangeAssigneesOfTasksCommand { TasksWithAssigneeChanges = new[] { changes } }
               )).EnsureSuccess();
           }

           // The value is not used; the lambda just returns something to CallAsync.
           return true;
       });
   }

   public async Task<IReadOnlyList<CalendarTaskType>> TaskTypesAsync()
   {
       try
       {
           var types = await access.Session.CallAsync(async (IAppContainer clients) =>
           {
               // Archived types are excluded in the request and filtered again from the response.
               var response = await clients.Resolve<ITaskTypeApiServiceAsyncClient>().GetTaskTypesAsync(
                   new GetTaskTypesRequest
                   {
                       IncludeArchived = false.ToOptional(),
                       PropertiesToLoad = (TaskTypeProperties.Basic | TaskTypeProperties.TaskStates
                           | TaskTypeProperties.AssigneeSettings).ToOptional()
                   });

               // Types are sorted by name using current-culture ordering that ignores case. A null
               // assignee type id, taken from the first assignee setting, marks a type that cannot
               // be assigned a person, and CreateAsync relies on this. Missing task states become
               // an empty list.
               return response.UnwrapValue()
                   .Where(it => !it.IsArchived)
                   .OrderBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
                   .Select(it => new CalendarTaskType(
                       it.Id,
                       it.DisplayName,
                       Hex(it.DefaultColor?.Color),
                       it.ExpectedDurationMinutes,
                       it.AssigneeSettings?.FirstOrDefault()?.AssigneeType?.Id,
                       (it.TaskStates ?? new List<TaskState>())
                           .Select(state => new CalendarState(state.Id, state.DisplayName, state.TaskStateKind))
                           .ToList(),
                       it.IsTaskStateRequired))
                   .ToList();
           });

           access.Cache.Put("calendar", "tasktypes", JsonSerializer.Serialize(types, Json));
           return types;
       }
       catch (OfflineException)
       {
           var cached = access.Cache.Get("calendar", "tasktypes");
           return cached is null
               ? []
               : JsonSerializer.Deserialize<List<CalendarTaskType>>(cached.Payload, Json) ?? [];
       }
   }

   public async Task<int> CreateAsync(CalendarTaskType type, NewCalendarTask task)
   {
       // Refuses to create the task, before any server call, when a person is requested but the
       // type cannot assign one.
       if (task.UserId != 0 && type.AssigneeTypeId is null)
           throw new InvalidOperationException(Texts.L("Opgavens type kan ikke tildeles en person."));

       // The schedule is built the same way as in MoveAsync: no start leaves the task unscheduled,
       // and floating sends a start without an end.
       var update = new ChangeTaskModelUpdate
       {
           IsAllDay = false.ToOptional(),
           IsFloating = (task.From is not null && task.IsFloating).ToOptional(),
           FromDate = new Optional<DateTimeOffset?> { Value = task.From },
           ToDate = new Optional<DateTimeOffset?> { Value = task.From is { } start && !task.IsFloating ? start.AddMinutes(task.Minutes) : null }
       };

       // A blank headline is not sent at all. Any other headline is trimmed.
       if (!string.IsNullOrWhiteSpace(task.Headline))
           update.Headline = new Optional<string> { Value = task.Headline.Trim() };

       // Kræver typen en tilstand, vælges den første planlagte, ellers den første,
       // typen kender. Ellers sendes der slet ingen.
       if (type.IsStateRequired)
       {
           var state = type.States.FirstOrDefault(it => it.Kind == TaskStateKind.ToDo) ?? type.States.FirstOrDefault();
           if (state is not null) update.TaskStateId = new Optional<int?> { Value = state.Id };
       }

       return await access.Session.CallAsync(async (IAppContainer clients) =>
       {
           var tasks = clients.Resolve<ICalendarTaskApiServiceAsyncClient>();

           // The title is trimmed. The organizational unit comes from the current login and is
           // null when nobody is logged in.
           var created = (await tasks.CreateTaskAsync(
               new CreateTaskCommand
               {
                   TaskTypeId = type.Id,
                   Title = task.Title.Trim(),
                   OrganizationalUnitId = access.Session.Login?.OrganizationalUnitId.ToOptional(),
                   ModelUpdates = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<CalendarTaskEntity>> { update }
               })).UnwrapValue();

           // The assignment is a separate call because it needs the id of the task just created.
           // AssigneeTypeId cannot be null here, since the check at the top would already have
           // thrown.
           if (task.UserId != 0)
           {
               (await tasks.ChangeAssigneesOfTasksAsync(new ChangeAssigneesOfTasksCommand {
                   TasksWithAssigneeChanges = new[] { new TaskWithAssigneeChanges {
                       // A new task has no assignees to remove.
                       TaskId = created.Id, RemoveAssignees = [],
                       AddAssignees = new[] { new TaskAssigneeReference { UserId = task.UserId, AssigneeTypeId = type.AssigneeTypeId!.Value } }
                   } } })).EnsureSuccess();
           }

           return created.Id;
       });
   }

   public async Task DeleteOccurrenceAsync(CalendarItem item)
   {
       // Removes only the occurrence named by task id and occurrence date, not the task.
       await access.Session.CallAsync(async (IAppContainer clients) =>
           (await clients.Resolve<ICalendarTaskOccurrenceApiServiceAsyncClient>().DeleteTaskOccurrenceAsync(
               new DeleteTaskOccurrenceCommand { TaskId = item.TaskId, OccurrenceDate = item.OccurrenceDate }
           )).UnwrapValue());
   }

   /// <summary>
   /// When withWorklogs is false, the confirmation is left unset instead of being sent as false.
   /// </summary>
   public async Task<bool> DeleteAsync(int taskId, bool withWorklogs = false)
   {
       var result = await access.Session.CallAsync(async (IAppContainer clients) =>
           (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().DeleteTaskAsync(
               new DeleteTaskCommand { EntityId = taskId, IsDeletionWithWorklogsConfirmed = withWorklogs ? true.ToOptional() : null }
           )).UnwrapValue());

       // Success and BookedWorklogsExist pass through. The three refusal codes become localized
       // messages, and any code not listed throws through ExhaustiveMatch.
       var failure = result.ResultCode switch
       {
           DeleteTaskResultCode.Success or DeleteTaskResultCode.BookedWorklogsExist => null,
           DeleteTaskResultCode.WorklogsExist => Texts.L("Opgaven har bogført tid og kan ikke slettes."),
           DeleteTaskResultCode.LockedWorklogsExist => Texts.L("Opgaven har tid på godkendte dage og kan ikke slettes."),
           DeleteTaskResultCode.LockedForDeletion => Texts.L("Opgaven er i brug og kan ikke slettes."),
           var code => throw ExhaustiveMatching.ExhaustiveMatch.Failed(code)
       };
       // A refused deletion reaches the caller as an InvalidOperationException carrying that
       // message.
       if (failure is not null) throw new InvalidOperationException(failure);

       // Falsk, når serveren først vil have bekræftet, at bogført tid slettes med.
       return result.ResultCode != DeleteTaskResultCode.BookedWorklogsExist;
   }

/// <summary>Hvilke af opgaverne, der har en timer løbende — så ikonet og "Stop timeren"-knappen følger serveren.</summary>
   private static async Task<IReadOnlySet<int>> RunningTimersAsync(IAppContainer clients, IReadOnlyList<int> taskIds)
   {
       // An empty task list makes no server call.
       if (taskIds.Count == 0) return new HashSet<int>();
       try
       {
           var response = await clients.Resolve<ITimeTrackerApiServiceAsyncClient>().CheckPendingTimeTrackingForTasksAsync(
               new CheckPendingTimeTrackingForTasksRequest { TaskIds = taskIds });
           // The returned ids are put into a set, so PeriodAsync can check each task quickly.
           return response.UnwrapValue().TaskIdsWithPendingTimeTracking.ToHashSet();
       }
       catch (Exception x) when (MisaviaRefusedException.IsMisaviaError(x))
       {
           return new HashSet<int>(); // Afviser serveren kaldet, vises ingen timer som løbende.
       }
   }

   /// <summary>
   /// A null colour or an alpha of 0 gives the default. Otherwise each channel becomes two
   /// lowercase hex digits and alpha is dropped: red 255, green 0, blue 16 gives "#ff0010".
   /// </summary>
   private static string Hex(Color? color) =>
       color is { Alpha: > 0 }
           ? $"#{color.Red:x2}{color.Green:x2}{color.Blue:x2}"
           : "#3b82f6"; // Standardfarven, når ingen farve er valgt.

   /// <summary>
   /// From 3 to 7, with assignees [3 with type 2], the result removes {3, 2} and adds {7,
   /// item.AssigneeTypeId}. If 7 is already assigned, only the removal is sent. A target of 0
   /// removes the old person and adds nobody.
   /// </summary>
   private static TaskWithAssigneeChanges AssigneeChanges(CalendarItem item, int fromUserId, int toUserId)
   {
       // Den gamle fjernes med sin egen type; den nye tilføjes med den type, opgavens type tildeler.
       var remove = item.Assignees.Where(it => fromUserId != 0 && it.UserId == fromUserId && it.UserId != toUserId)
           .Select(it => new TaskAssigneeReference { UserId = it.UserId, AssigneeTypeId = it.AssigneeTypeId }).ToList();

       var add = new List<TaskAssigneeReference>();
       // Adding happens only for a real person who is not already assigned. It throws if the
       // task's type cannot assign anyone.
       if (toUserId != 0 && item.Assignees.All(it => it.UserId != toUserId))
       {
           var type = item.AssigneeTypeId ?? throw new InvalidOperationException(Texts.L("Opgavens type kan ikke tildeles en person."));
           add.Add(new TaskAssigneeReference { UserId = toUserId, AssigneeTypeId = type });
       }

       return new TaskWithAssigneeChanges { TaskId = item.TaskId, RemoveAssignees = remove, AddAssignees = add };
   }

   /// <summary>
   /// This is a stable sort, so only the logged-in user's entry moves to the front and everyone
   /// else keeps their order. When nobody is logged in, `me` is null and no id matches, so the list
   /// is unchanged.
   /// </summary>
   private IReadOnlyList<CalendarPerson> Ordered(IReadOnlyList<CalendarPerson> people)
   {
       var me = access.Session.Login?.UserId;
       return people.OrderBy(it => it.UserId == me ? 0 : 1).ToList();
   }

   /// <summary>Forekomstens egne værdier for plan, titel, tilstand, type og tildelte går forud for opgavens.</summary>
   private static CalendarItem Item(CalendarTaskOccurrence occurrence, CalendarTask task)
   {
       // The overrides for state, assignees and title are wrapped values. An override that is
       // present but holds null still falls back to the task. Headline, description, colour,
       // recurrence and sales-order fields come only from the task.
       var schedule = occurrence.Schedule ?? task.Schedule;
       var taskState = occurrence.TaskState?.Value ?? task.TaskState;
       var assignees = occurrence.Assignees?.Value ?? task.Assignees ?? [];
       var taskType = occurrence.TaskType ?? task.TaskType;

       // The colour falls back from the task's own colour to the type's default and then to the
       // default in Hex. An assignee without a type gets type 0. The sales-order id and number
       // come from the fieldset first, then from a related entity of type "SalesOrder". Only icon
       // ids above 0 are kept.
       return new CalendarItem(
           TaskId: task.Id,
           OccurrenceDate: occurrence.OccurrenceDate,
           Title: occurrence.Title?.Value ?? task.Title ?? "",
           Headline: string.IsNullOrWhiteSpace(task.Headline) ? null : task.Headline,
           Description: task.Description,
           From: schedule?.FromDate,
           To: schedule?.ToDate,
           IsAllDay: schedule?.IsAllDay ?? false,
           IsFloating: task.IsFloating,
           IsRecurring: task.RecurrenceSettings is not null,
           Color: Hex(task.Color?.Color ?? taskType?.DefaultColor?.Color),
           StateId: taskState?.Id,
           StateName: taskState?.DisplayName,
           StateKind: taskState?.TaskStateKind ?? TaskStateKind.Undefined,
           TypeId: taskType?.Id,
           TypeName: taskType?.DisplayName,
           ExpectedMinutes: taskType?.ExpectedDurationMinutes,
           AssigneeTypeId: taskType?.AssigneeSettings?.FirstOrDefault()?.AssigneeType?.Id,
           Assignees: assignees
               .Select(it => new CalendarAssignee(it.UserId, it.AssigneeType?.Id ?? 0))
               .ToList(),
           SalesOrderId: task.SalesOrderFieldset?.SalesOrderId
               ?? (task.RelatedEntity?.EntityType == "SalesOrder" ? task.RelatedEntity.EntityId : null),
           SalesOrder: task.SalesOrderFieldset?.Identifier
               ?? (task.RelatedEntity?.EntityType == "SalesOrder" ? task.RelatedEntity.EntityIdentifier : null),
           Customer: task.SalesOrderFieldset?.CustomerFullName ?? task.RelatedActorFieldset?.FullName,
           IsBlocked: task.IsBlocked,
           Reference: string.IsNullOrWhiteSpace(task.Reference) ? null : task.Reference,
           IsTimerRunning: false,
           IconMediaItemId: task.Icon?.MediaItemId is { } mediaItemId && mediaItemId > 0 ? mediaItemId : null);
   }

   /// <summary>
   /// Uses DisplayName unless it is blank, and otherwise falls back to Name.
   /// </summary>
   private static string Name(User user) =>
       !string.IsNullOrWhiteSpace(user.DisplayName) ? user.DisplayName : user.Name;

   /// <summary>Dagens begyndelse i lokal tid.</summary>
   private static DateTimeOffset Start(DateOnly date) =>
       new(date.ToDateTime(TimeOnly.MinValue), TimeZoneInfo.Local.GetUtcOffset(date.ToDateTime(TimeOnly.MinValue)));
}
