using System.Globalization;
using System.Text.Json;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Tasks;

/// <summary>
/// Offline service for the logged-in user's tasks (reads) and changes to a task (task state and
/// registration of work hours).
/// 
/// Online it pulls state fresh (tasks, task states, task worklogs and the user's worklog lock);
/// offline it lists the cache. A state change and a time registration are journaled for replay
/// on the next upload.
/// </summary>
public sealed class TaskService
{
	private readonly SaperaSession _session;
	private readonly LocalCache _cache;
	private readonly ChangeJournal _journal;

	/// <summary>Journal kinds for state changes and time registrations.</summary>
	public const string StateKind = "task.state";

	public const string WorklogKind = "task.worklog";

	/// <summary>The list that holds the tasks offline; entries ("task", taskId).</summary>
	private const string MineList = "tasks.mine";

	private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

	public TaskService(SaperaSession session, LocalCache cache, ChangeJournal journal)
	{
		_session = session;
		_cache = cache;
		_journal = journal;
	}

	/// <summary>
	/// The logged-in user's tasks and the tasks linked to the user's cached sales orders. On a
	/// refresh every task is fetched and cached, so it can be opened offline; otherwise the
	/// cached list is returned.
	/// </summary>
	public async Task<MyTasks> MineAsync( bool refresh )
	{
		// Refreshing needs both the flag and a login; otherwise, or when the transport drops, the
		// cached list is returned unchanged.
		if( refresh && _session.Login is { } login )
		{
			try
			{
				// Only the first 100 assigned tasks in the three listed state kinds are taken;
				// tasks in other kinds never reach the list.
				var page = await _session.CallAsync(async clients => ( await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().GetTasksPageAsync(new GetTasksPageRequest
					{
						Offset = 0,
						Count = 100,
						AssigneeUserId = Optional.ToOptional( login.UserId ),
						TaskStateKinds = Optional.ToOptional<IList<TaskStateKind>>( new List<TaskStateKind> { TaskStateKind.InProgress, TaskStateKind.Undefined, TaskStateKind.ToDo } )
					}) ).UnwrapValue());

				var taskIds = page.Entries
					.Select( it => it.Id )
					.ToList();

				// Tasks linked to a cached sales order, one call per order; done tasks are left out.
				foreach( var orderKey in _cache.GetList( "salesorders.mine" )?.Keys ?? Array.Empty<string>() )
				{
					// Order keys must be invariant integers, or int.Parse throws. Only the first
					// 10 tasks per order are read.
					var byOrder = await _session.CallAsync(async clients => ( await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().GetTasksPageAsync(new GetTasksPageRequest
						{
							Offset = 0,
							Count = 10,
							RelatedEntityType = Optional.ToOptional( "SalesOrder" ),
							RelatedEntityId = Optional.ToOptional( int.Parse( orderKey, CultureInfo.InvariantCulture ) )
						}) ).UnwrapValue());
					// A task with no state is kept, because a null kind is not Done.
					taskIds.AddRange( byOrder.Entries.Where( it => it.TaskState?.TaskStateKind != TaskStateKind.Done ).Select( it => it.Id ) );
				}

				var keys = new List<string>();
				// Distinct drops a task that is both assigned and linked to an order, so it is
				// fetched once. A task that no longer exists comes back null and is left out of
				// the list.
				foreach( var taskId in taskIds.Distinct() )
				{
					var task = await FetchAsync( taskId );
					if( task != null )
						keys.Add( Key( task.Id ) );
				}

				// The list is replaced only after every fetch has succeeded. If the connection
				// fails partway, the old list stays, though some task entries may already be
				// updated.
				_cache.PutList( MineList, keys );
				await RefreshLockAsync();
			}
			catch( OfflineException )
			{
				// Transport down: list from the cache below.
			}
		}

		var cached = _cache.GetList( MineList );
		if( cached == null )
			return new MyTasks( Array.Empty<TaskView>(), null );

		// Keys whose task entry is missing are dropped by OfType rather than returned as null.
		var tasks = cached.Keys.Select( key => Get( int.Parse( key, CultureInfo.InvariantCulture ) ) ).OfType<TaskView>().ToList();
		return new MyTasks( tasks, cached.FetchedAt );
	}

	/// <summary>The cached task (as last fetched), or null if it has not been fetched.</summary>
	public TaskView? Get( int taskId )
	{
		var cached = _cache.Get( "task", Key( taskId ) );
		return cached == null ? null : JsonSerializer.Deserialize<TaskView>( cached.Payload, Json );
	}

	/// <summary>
	/// Online: fetches the task (title, description, type and related entity), the user's time
	/// registrations on it, its state and the states its type allows, and caches the result.
	/// </summary>
	public async Task<TaskView?> FetchAsync( int taskId )
	{
		var login = _session.Login ?? throw new InvalidOperationException( "Not logged in" );

		var task = await _session.CallAsync(async clients => ( await clients.Resolve<ICalendarTaskApiServiceAsyncClient>().GetTaskAsync(
			new GetTaskRequest { Id = taskId } ) ).UnwrapValue().GetValueOrDefault() );
		if( task == null )
			return null;

		// A task without a type gets an empty list of allowed states.
		var states = task.TaskType != null ? await StatesAsync( task.TaskType.Id ) : Array.Empty<TaskStateOption>();

		var worklogs = await _session.CallAsync(async clients => ( await clients.Resolve<ITaskWorklogApiServiceAsyncClient>().GetTaskWorklogsPageAsync(
			new GetTaskWorklogsPageRequest
			{
				Offset = 0,
				Count = 100,
				TaskIds = Optional.ToOptional<IList<int>>( new List<int> { taskId } ),
				UserIds = Optional.ToOptional<IList<int>>( new List<int> { login.UserId } )
			} ) ).UnwrapValue() );

		// A task with no state is shown with kind ToDo. Worklogs are ordered newest first, by
		// date and then by start minute.
		var view = new TaskView(
			task.Id, task.Title, task.Description,
			task.TaskType?.DisplayName,
			task.TaskState?.Id, task.TaskState?.DisplayName, task.TaskState?.TaskStateKind ?? TaskStateKind.ToDo,
			task.Schedule?.FromDate, task.Schedule?.ToDate,
			task.RelatedEntity?.EntityType, task.RelatedEntity?.EntityId, task.RelatedEntity?.EntityIdentifier,
			states,
			worklogs.Entries
				.OrderByDescending( it => it.WorklogDate ).ThenByDescending( it => it.StartTimeInMinutes )
				.Select( it => new WorklogView( it.Id, it.WorklogDate, it.StartTimeInMinutes, it.EndTimeInMinutes, it.TimeSpentMinutes, it.Description, it.IsBooked ) )
				.ToList() );

		// The cache entry is overwritten on every fetch, so it always holds the last fetched view.
		_cache.Put( "task", Key( view.Id ), JsonSerializer.Serialize( view, Json ) );
		return view;
	}

	/// <summary>The stored worklog lock from the last refresh, or null if none is stored.</summary>
	public DateTimeOffset? LockedUpTo() =>
		_cache.GetSetting( "worklog_locked_up_to" ) is { } stored
			? DateTimeOffset.Parse( stored, CultureInfo.InvariantCulture )
			: null;

	/// <summary>
	/// Asks Sapera for the user's worklog lock and saves it. On a version conflict the stored
	/// value is kept.
	/// </summary>
	public async Task<DateTimeOffset?> RefreshLockAsync()
	{
		var login = _session.Login ?? throw new InvalidOperationException( "Not logged in" );

		var page = await _session.CallAsync(clients =>
			clients.Resolve<IUserWorklogLockApiServiceAsyncClient>().GetUserWorklogLocksAsync( new GetUserWorklogLocksRequest
			{
				UserIds = new[] { login.UserId }
			} ) );
		// On a version conflict the stored lock is kept rather than cleared.
		if( page.IsError( ErrorCode.ConcurrencyConflict ) )
			return LockedUpTo();

		var mine = page.UnwrapValue().FirstOrDefault( it => it.Key == login.UserId );
		var lockedUpTo = mine?.GetValueOrDefault()?.LockedUpTo;
		// The round-trip "O" format is parsed back by LockedUpTo with the invariant culture. A
		// missing lock stores null.
		_cache.SetSetting( "worklog_locked_up_to", lockedUpTo?.ToString( "O" ) );
		return lockedUpTo;
	}

	/// <summary>
	/// Journals a state change for a task; the Apply replay writes it via Sapera.
	/// </summary>
	public JournalEntry ChangeState( TaskView task, TaskStateOption state ) =>
		_journal.Add( StateKind, EntityKey( task.Id ),
			$"{task.Title}: {state.Name}",
			JsonSerializer.Serialize( new TaskStateChange( task.Id, task.Title, state.Id, state.Name ), Json ),
			JsonSerializer.Serialize( new TaskPrecondition( task.StateId ),Json ) );

	/// <summary>
	/// Journals a work-hours registration: date, start and end time, minutes and description.
	/// </summary>
	public JournalEntry RegisterTime( TaskView task, DateTimeOffset date, int? startMinutes, int? endMinutes, int minutes, string description, int? hourProductId = null )
	{
		var login = _session.Login ?? throw new InvalidOperationException( "Not logged in" );

		return _journal.Add( WorklogKind, EntityKey( task.Id ),
			$"{task.Title}: {minutes / 60}:{minutes % 60:00} timer {date:dd-MM}",
			JsonSerializer.Serialize( new WorklogChange( task.Id, task.Title, login.UserId, date.Date, startMinutes, endMinutes, minutes, string.IsNullOrWhiteSpace( description ) ? null : description.Trim(), hourProductId ),Json ),
			JsonSerializer.Serialize( new TaskPrecondition( task.StateId ),Json ) );
	}

	/// <summary>Pending journal changes for one task (any kind).</summary>
	public IReadOnlyList<JournalEntry> OpenChanges( int taskId ) => _journal.OpenFor( EntityKey( taskId ) );

	/// <summary>
	/// Both journal kinds share this key, so OpenChanges returns state changes and worklogs
	/// together.
	/// </summary>
	public static string EntityKey( int taskId ) => "task:" + taskId;
	public static T Read<T>(string payload) => JsonSerializer.Deserialize<T>( payload, Json );

	/// <summary>The states a task type allows, cached per type.</summary>
	private async Task<IReadOnlyList<TaskStateOption>> StatesAsync( int typeId )
	{
		// Once a type's states are cached they are reused and not fetched again here.
		var cached = _cache.Get( "tasktype", Key( typeId ) );
		if( cached != null )
			return JsonSerializer.Deserialize<List<TaskStateOption>>( cached.Payload, Json ) ?? new List<TaskStateOption>();

		var type = await _session.CallAsync(async clients => ( await clients.Resolve<ITaskTypeApiServiceAsyncClient>().GetTaskTypeAsync(
			new GetTaskTypeRequest { Id = typeId, PropertiesToLoad = Optional.ToOptional( TaskTypeProperties.TaskStates ) } ) ).UnwrapValue().GetValueOrDefault() );

		var states = ( type?.TaskStates ?? new List<TaskState>() )
			.Select( it => new TaskStateOption( it.Id, it.DisplayName, it.TaskStateKind ) )
			.ToList();
		_cache.Put( "tasktype", Key( typeId ), JsonSerializer.Serialize( states, Json ) );
		return states;
	}

	/// <summary>
	/// Invariant formatting keeps keys parseable by the invariant int.Parse in MineAsync.
	/// </summary>
	private static string Key( int id ) => id.ToString( CultureInfo.InvariantCulture );
}
