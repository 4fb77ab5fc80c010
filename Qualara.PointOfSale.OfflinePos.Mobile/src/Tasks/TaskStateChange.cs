using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Tasks;

/// <summary>
/// Payload of a task.state journal entry: a new state for a task.
/// </summary>
public sealed record TaskStateChange( int TaskId, string Title, int StateId, string StateName );

/// <summary>
/// Replays a task state change (kind "task.state"): writes the new state via Sapera.
/// 
/// The precondition is the state the task had when the change was journaled; if the state has
/// changed in Sapera since then, the change is reported as changed instead of being sent.
/// </summary>
public sealed class TaskStateHandler : IChangeHandler
{
	private readonly SaperaSession _session;
	private readonly TaskService _tasks;

	public TaskStateHandler( SaperaSession session, TaskService tasks )
	{
		_session = session;
		_tasks = tasks;
	}

	public string Kind => TaskService.StateKind;

	public async Task<PreconditionCheck> CheckAsync( JournalEntry entry )
	{
		var change = TaskService.Read<TaskStateChange>( entry.Payload );
		// StateId is null if the task had no state when the change was journaled; then only a
		// remote task without a state passes.
		var seen = TaskService.Read<TaskPrecondition>( entry.Precondition );

		var remote = await _session.CallAsync(async clients => ( await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().GetTaskAsync(
			new GetTaskRequest { Id = change.TaskId } ) ).UnwrapValue().GetValueOrDefault() );
		if( remote == null )
			return PreconditionCheck.Changed( Texts.L( "Opgaven findes ikke længere i Sapera" ) );

		// Only the state Id is compared, so a renamed state with the same Id still passes.
		if( remote.TaskState?.Id != seen.StateId )
			return PreconditionCheck.Changed( Texts.LF( "Opgaven har fået status \"{0}\" i Sapera i mellemtiden", remote.TaskState?.DisplayName ) );

		return PreconditionCheck.Ok;
	}

	public async Task<string> ApplyAsync( JournalEntry entry )
	{
		var change = TaskService.Read<TaskStateChange>( entry.Payload );

		await _session.CallAsync(async clients => ( await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().UpdateTaskAsync( new UpdateTaskCommand
		{
			EntityId = change.TaskId,
			ModelUpdates = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<CalendarTaskEntity>>
				{
					new ChangeTaskModelUpdate { TaskStateId = new Optional<int?> { Value = change.StateId } }
				}
		} ) ).UnwrapValue() );

		// FetchAsync needs a login and throws without one, after the update has already been sent.
		await _tasks.FetchAsync( change.TaskId ); // refresh the cache (otherwise the old state shows offline)
		// The state name is what the replay reports as its result.
		return change.StateName;
	}
}
