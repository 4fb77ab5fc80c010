using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

/// <summary>Handles one queued task create.</summary>
/// <remarks>
/// The CreatedTaskId bookkeeping below keeps a retry after a lost response from creating
/// a second task the journal already said was created.
/// </remarks>
public sealed class TaskCreateHandler(
    SaperaSession session,
    ChangeJournal journal,
    TaskBoard board,
    TimeProvider time) : IChangeHandler
{
    /// <summary>The journal kind this handler applies.</summary>
    public string Kind => "task.create";

    /// <summary>A create has no independent precondition to check ahead of <see cref="ApplyAsync"/>.</summary>
    public Task<PreconditionCheck> CheckAsync(JournalEntry entry) => Task.FromResult(PreconditionCheck.Ok);

    /// <summary>Applies the create: the first run creates and records the id; any run also finishes what that did not.</summary>
    public async Task<string> ApplyAsync(JournalEntry entry)
    {
        var change = TaskBoard.Read(entry.Payload);
        var types = await board.TypesAsync();
        // A type removed from the back office after the change was queued fails every run,
        // including retries of a create that already got its id.
        var type = types.FirstOrDefault(it => it.Id == change.TypeId)
            ?? throw new InvalidOperationException(Texts.L("Opgavetypen findes ikke længere i Sapera."));

        // A non-null CreatedTaskId means an earlier run already created the task on the server, so
        // this run skips the create and only finishes the steps after it.
        var taskId = change.CreatedTaskId;
        if (taskId is null)
        {
            // Without an explicit state, a type that requires one starts in its first open state.
            var create = change with
            {
                TaskId = null,
                StateId = change.StateId
                    ?? (type.IsStateRequired ? type.FirstOpen?.Id : null),
            };
            // This is the one step that must not repeat; a response lost after the server created
            // the task is the case the journaled id below cannot cover.
            taskId = await session.CallAsync(async clients => (await clients
                .Resolve<ICalendarTaskApiServiceAsyncClient>()
                .CreateTaskAsync(new CreateTaskCommand
                {
                    TaskTypeId = type.Id,
                    Title = (change.Title ?? Texts.L("Ny opgave")).Trim(),
                    ModelUpdates = TaskBoard.Updates(create, type, time.GetLocalNow())
                })).UnwrapValue().Id);

            // Persist the id before anything that can still fail below, so any retry from
            // here on sees it and never creates twice.
            journal.Update(entry.Id, TaskBoard.Write(change with { CreatedTaskId = taskId }));
        }

        // Everything below runs again on a retry that lands here after a partial earlier run.
        await TaskEditHandler.AssignAsync(session, taskId.Value, change, type);
        // A create without a quote skips the attach; on a retry the attach runs again for the same
        // quote and task.
        if (change.QuoteId is { } quoteId)
        {
            (await session.CallAsync(clients => clients
                .Resolve<ISalesOrderQuoteTasksApiServiceAsyncClient>()
                .AttachTaskToSalesOrderQuoteAsync(
                    new AttachTaskToSalesOrderQuoteCommand { SalesOrderQuoteId = quoteId, TaskId = taskId.Value })))
                .EnsureSuccess();
        }
        // Only reached after assigning and any attach have succeeded; any failure above leaves the
        // entry for a retry.
        return Texts.L("Oprettet i Sapera");
    }
}
