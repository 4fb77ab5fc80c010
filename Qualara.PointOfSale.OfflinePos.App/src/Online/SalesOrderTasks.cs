/*
 * Wraps the sales-order task endpoints for the register: it lists an order's tasks and creates,
 * attaches, updates, completes and removes them. Every server call runs inside the register
 * session's CallAsync with a callback that resolves service clients. Each response is unwrapped
 * inside that callback, so an error response surfaces from the session call. Listing joins three
 * sources: the order's task page, the calendar's task types for type and state names, and the user
 * service for assignee names. Adding is two steps: the calendar creates the task first, and its id
 * is then attached to the order.
 */
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>En opgave på ordren.</summary>
public sealed record OrderTask(
    int TaskId,
    string Title,
    DateTimeOffset? Start,
    DateTimeOffset? End,
    bool IsFloating,
    bool IsMain,
    int TypeId,
    string TypeName,
    int StateId,
    string StateName,
    Qualara.Scheduling.Web.ServiceClients.TaskStateKind? StateKind,
    int? AssigneeUserId,
    string? Assignee,
    DateTimeOffset? CompletedAt)
{
    /// <summary>Lukkede opgaver og opgaver med et fuldførelsestidspunkt regnes som udført.</summary>
    public bool IsDone => StateKind == Qualara.Scheduling.Web.ServiceClients.TaskStateKind.Done || CompletedAt is not null;
}

public sealed class SalesOrderTasks(RegisterAccess access, TaskCalendar calendar)
{
    private RegisterAccess _access = access;
    private TaskCalendar _calendar = calendar;

    /// <summary>
    /// Passes the calendar's task types straight through; ListAsync and AddAsync rely on the same
    /// source for names and states.
    /// </summary>
    public Task<IReadOnlyList<CalendarTaskType>> TypesAsync() => _calendar.TaskTypesAsync();

    public async Task<IReadOnlyList<OrderTask>> ListAsync(int salesOrderId)
    {
        // Types are loaded before the session call and reused for every entry to look up names.
        var types = await _calendar.TaskTypesAsync();

        return await _access.Session.CallAsync(async clients =>
        {
            // Only one page is requested, from offset 0 with at most 100 entries.
            var response = await clients
                .Resolve<ISalesOrderTasksApiServiceAsyncClient>()
                .GetSalesOrderTasksPageAsync(new GetSalesOrderTasksPageRequest
                {
                    Offset = 0,
                    Count = 100,
                    SalesOrderId = salesOrderId
                });

            var tasks = response.UnwrapValue().Entries;
            // Null assignees are dropped by OfType and duplicates removed, so each user is
            // requested only once.
            var assigneeIds = tasks.Select(it => it.AssigneeUserId).OfType<int>().Distinct().ToList();

            Dictionary<int, string> users;
            // With no assignees the user service is not called at all.
            if (assigneeIds.Count == 0)
            {
                users = new Dictionary<int, string>();
            }
            else
            {
                var userResponse = await clients
                    .Resolve<Qualara.Security.Web.ServiceClients.IUserApiServiceAsyncClient>()
                    .GetUsersAsync(new Qualara.Security.Web.ServiceClients.GetUsersRequest { Ids = ((IList<int>)assigneeIds).ToOptional() });

                // Entries whose optional holds no user are dropped, leaving a map from user id to
                // display name.
                users = userResponse.UnwrapValue().Select(it => it.GetValueOrDefault()).OfType<Qualara.Security.Web.ServiceClients.User>()
                    .ToDictionary(it => it.Id, it => it.DisplayName);
            }

            // Descending on IsMain puts main tasks first. Then tasks sort by start, and undated
            // tasks go last through MaxValue.
            return tasks
                .Select(it =>
                {
                    // A task whose type is unknown gets null for its type name, its state name and
                    // the fallback state kind.
                    var known = types.FirstOrDefault(known => known.Id == it.TaskTypeId);
                    var state = known?.States.FirstOrDefault(known => known.Id == it.TaskStateId);

                    // StateKind prefers the server's value and falls back to the matching type
                    // state's kind. An assignee missing from the user map is shown by id, so user
                    // 42 becomes "42".
                    return new OrderTask(
                        it.TaskId,
                        it.Title,
                        it.StartDate,
                        it.EndDate,
                        it.IsFloating,
                        it.IsMain,
                        it.TaskTypeId,
                        known?.Name,
                        it.TaskStateId,
                        state?.Name,
                        it.TaskStateKind ?? state?.Kind,
                        it.AssigneeUserId,
                        it.AssigneeUserId is int uid ? users.GetValueOrDefault(uid) ?? $"{uid}" : null,
                        it.CompletedAt);
                })
                .OrderByDescending(it => it.IsMain)
                .ThenBy(it => it.Start ?? DateTimeOffset.MaxValue)
                .ToList();
        }, nameof(ListAsync));
    }

    public async Task AddAsync(int salesOrderId, CalendarTaskType type, NewCalendarTask task)
    {
        // The calendar creates the task before anything touches the order, because the attach
        // command needs the new task id.
        var taskId = await _calendar.CreateAsync(type, task);

        await _access.Session.CallAsync(async clients =>
        {
            // Typens nye tilstand bruges; har typen ingen, hentes den oprettede opgaves tilstand.
            var state = type.States.FirstOrDefault(it => it.Kind == Qualara.Scheduling.Web.ServiceClients.TaskStateKind.ToDo);
            // If the type has no to-do state, the state is read back from the created task. It
            // falls back to 0 if nothing is found.
            var stateId = state?.Id ?? (await clients.Resolve<Qualara.Scheduling.Web.ServiceClients.ICalendarTaskApiServiceAsyncClient>()
                .GetTaskAsync(new Qualara.Scheduling.Web.ServiceClients.GetTaskRequest { Id = taskId })).UnwrapValue().GetValueOrDefault()?.TaskState?.Id ?? 0;

            // An end time is sent only for a dated, non-floating task, for example From 09:00 and
            // Minutes 90 gives 10:30. Floating needs a start date. A UserId of 0 means no
            // assignee.
            var unit = await clients
                .Resolve<ISalesOrderTasksApiServiceAsyncClient>()
                .AttachTaskToSalesOrderAsync(new AttachTaskToSalesOrderCommand
                {
                    SalesOrderId = salesOrderId,
                    Task = new TaskReferenceSource
                    {
                        TaskId = taskId,
                        TaskTypeId = type.Id,
                        Title = task.Title.Trim(),
                        StartDate = task.From,
                        EndDate = task.From is { } from && !task.IsFloating ? from.AddMinutes(task.Minutes) : null,
                        IsFloating = task.From is not null && task.IsFloating,
                        AssigneeUserId = task.UserId is 0 ? null : task.UserId,
                        TaskStateId = stateId
                    }
                });

            return unit.UnwrapValue();
        }, nameof(AddAsync));
    }

    public async Task UpdateAsync(int salesOrderId, OrderTask task, string title, DateTimeOffset? start, DateTimeOffset? end, int stateId, int? assigneeUserId)
    {
        await _access.Session.CallAsync(async clients =>
        {
            // Start, end and assignee are wrapped as present values even when null. The state is
            // left out when stateId is 0 or less. IsFloating is copied from the existing task, so
            // this method cannot change it.
            var unit = await clients
                .Resolve<ISalesOrderTasksApiServiceAsyncClient>()
                .UpdateSalesOrderTaskAsync(new UpdateSalesOrderTaskCommand
                {
                    SalesOrderId = salesOrderId,
                    TaskId = task.TaskId,
                    Title = title.Trim().ToOptional(),
                    StartDate = new Optional<DateTimeOffset?> { Value = start },
                    EndDate = new Optional<DateTimeOffset?> { Value = end },
                    IsFloating = task.IsFloating.ToOptional(),
                    TaskStateId = stateId > 0 ? stateId.ToOptional() : null,
                    AssigneeUserId = new Optional<int?> { Value = assigneeUserId }
                });

            return unit.UnwrapValue();
        }, nameof(UpdateAsync));
    }

    /// <summary>Fuldfører de angivne opgaver.</summary>
    public async Task CompleteAsync(params int[] taskIds)
    {
        // All ids go in one command, with no per-task call.
        await _access.Session.CallAsync(async clients =>
        {
            var unit = await clients
                .Resolve<ISalesOrderTasksApiServiceAsyncClient>()
                .CompleteSalesOrderTasksAsync(new CompleteSalesOrderTasksCommand { TaskIds = taskIds });

            return unit.UnwrapValue();
        }, nameof(CompleteAsync));
    }

    /// <summary>Fjerner opgaven fra ordren; returnerer en besked hvis den kun blev taget af ordren.</summary>
    public async Task<string?> DeleteAsync(int salesOrderId, int taskId)
    {
        var result = await _access.Session.CallAsync(async clients =>
        {
            var response = await clients
                .Resolve<ISalesOrderTasksApiServiceAsyncClient>()
                .DeleteSalesOrderTaskAsync(new DeleteSalesOrderTaskCommand { SalesOrderId = salesOrderId, TaskId = taskId });

            return response.UnwrapValue();
        }, nameof(DeleteAsync));

        // Success yields null. A detached-only task yields a message for the user. Booked worklogs
        // raise an InvalidOperationException. Any other enum value fails through ExhaustiveMatch.
        return result switch
        {
            DeleteSalesOrderTaskResult.Success => null,
            DeleteSalesOrderTaskResult.DetachedButNotDeleted => Texts.L("Opgaven er taget af ordren, men ikke slettet (den bruges andre steder)."),
            DeleteSalesOrderTaskResult.TaskHasBookedWorklogs => throw new InvalidOperationException(Texts.L("Opgaven har bogført tid og kan ikke slettes.")),
            _ => throw ExhaustiveMatch.Failed(result)
        };
    }
}
