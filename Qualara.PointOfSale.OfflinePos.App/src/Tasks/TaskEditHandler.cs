/*
 * Replays one journaled task edit against the calendar task service. ApplyAsync reads the change
 * from the entry payload and loads the task from the board, throwing if either is missing. It then
 * makes up to three calls in a fixed order: a type change, field updates, then assignee changes.
 * The type is changed first so that the field updates and default assignee type come from the new
 * type. AssignAsync is public and static, and it only filters against existing assignees when a
 * current list is passed.
 */
using Qualara.Core.Container;
using Qualara.Core.Contract.Api.Commands;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.Scheduling.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>
/// Replayable edit of one task. The task must still be there in Sapera; when
/// the change sets another type, the type is changed first, then the fields
/// are updated and the assignees adjusted.
/// </summary>
public sealed class TaskEditHandler : IChangeHandler
{
    private readonly SaperaSession _session;
    private readonly TaskBoard _board;
    private readonly TimeProvider _time;

    public TaskEditHandler(SaperaSession session, TaskBoard board, TimeProvider time)
    {
        _session = session;
        _board = board;
        _time = time;
    }

    public string Kind => "task.edit";

    /// <summary>
    /// No check is done here; a task that no longer exists is caught in ApplyAsync, which throws.
    /// </summary>
    public Task<PreconditionCheck> CheckAsync(JournalEntry entry) =>
        Task.FromResult(PreconditionCheck.Ok);

    public async Task<string> ApplyAsync(JournalEntry entry)
    {
        var change = TaskBoard.Read(entry.Payload);
        var taskId = change.TaskId ?? throw new InvalidOperationException("A task change without a task");
        var task = await _board.GetAsync(taskId)
            ?? throw new InvalidOperationException(Texts.L("Opgaven findes ikke længere i Sapera."));

        // A null TypeId, or one equal to the task's current type, leaves the type alone and skips
        // this call.
        if (change.TypeId is int newType && newType != task.TypeId)
        {
            await _session.CallAsync(async (IAppContainer clients) =>
            {
                (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>()
                    .ChangeTypeOfTaskAsync(new ChangeTypeOfTaskCommand { TaskId = taskId, NewTaskTypeId = newType }))
                    .EnsureSuccess();
                return true;
            });

            // Only the local copy is updated, so the type lookup below uses the new type without
            // loading the task again.
            task = task with { TypeId = newType };
        }

        var types = await _board.TypesAsync();
        // If the id is not among the known types, type stays null and is passed as null to Updates
        // and AssignAsync.
        var type = types.FirstOrDefault(t => t.Id == task.TypeId);

        var updates = TaskBoard.Updates(change, type, _time.GetLocalNow());
        // When the change yields no field updates, the update call is skipped.
        if (updates.Count > 0)
        {
            await _session.CallAsync(async (IAppContainer clients) =>
            {
                (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>()
                    .UpdateTaskAsync(new UpdateTaskCommand { EntityId = taskId, ModelUpdates = updates }))
                    .EnsureSuccess();
                return true;
            });
        }

        // The task's current assignees are passed, so users it already has are not added again.
        await AssignAsync(_session, taskId, change, type, task.Assignees);
        return Texts.L("Ændret i Sapera");
    }

    /// <remarks>
    /// New assignees without an assignee type take the one of the task's type;
    /// removed assignees keep the type they carry on the task. When the current
    /// assignees are known, only those the task does not already have are added
    /// and only those it has are removed.
    /// </remarks>
    public static async Task AssignAsync(SaperaSession session, int taskId, TaskChange change, TaskTypeInfo? type, IReadOnlyList<CalendarAssignee>? current = null)
    {
        // An added assignee with type 0 takes the task type's assignee type. For example, 0 with a
        // type default of 5 becomes 5. If the type is null or its default is also 0, the result is
        // 0 and the Where below drops that assignee.
        var add = (change.AddAssignees ?? [])
            .Where(it => current is null || current.All(known => known.UserId != it.UserId))
            .Select(it => new TaskAssigneeReference
            {
                UserId = it.UserId,
                AssigneeTypeId = it.AssigneeTypeId == 0 ? type?.AssigneeTypeId ?? 0 : it.AssigneeTypeId,
            })
            .Where(it => it.AssigneeTypeId != 0)
            .ToList();

        // Each removed user is looked up in the current list so the removal carries the type held
        // on the task. Without a current list, the change's own entry is used as is.
        var remove = (change.RemoveAssignees ?? [])
            .Select(it => current?.FirstOrDefault(known => known.UserId == it.UserId) ?? it)
            .Where(it => current is null || current.Any(known => known.UserId == it.UserId))
            .Select(it => new TaskAssigneeReference
            {
                UserId = it.UserId,
                AssigneeTypeId = it.AssigneeTypeId,
            })
            .ToList();

        // No call is made when nothing is left to add or remove.
        if (add.Count == 0 && remove.Count == 0)
        {
            return;
        }

        await session.CallAsync(async (IAppContainer clients) =>
        {
            (await clients.Resolve<ICalendarTaskApiServiceAsyncClient>()
                .ChangeAssigneesOfTasksAsync(new ChangeAssigneesOfTasksCommand
                {
                    TasksWithAssigneeChanges =
                    [
                        new TaskWithAssigneeChanges
                        {
                            TaskId = taskId,
                            AddAssignees = add,
                            RemoveAssignees = remove,
                        },
                    ],
                }))
                .EnsureSuccess();
            return true;
        });
    }
}
