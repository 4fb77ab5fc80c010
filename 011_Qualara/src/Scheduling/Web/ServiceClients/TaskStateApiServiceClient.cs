using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Client for the service Qualara.Scheduling.Api.TaskStateApiService.
/// </summary>
internal class TaskStateApiServiceClient :
    WebClient<ITaskStateApiServiceAsyncClient>,
    ITaskStateApiServiceAsyncClient,
    ITaskStateApiServiceClient
{
    /// <summary>
    /// All task-state calls go to the same scheduling service as the occurrence clients.
    /// </summary>
    private const string ServiceName = "scheduling";
    /// <summary>
    /// This controller segment is shared by every task-state action below. A server-side rename
    /// must be mirrored here.
    /// </summary>
    private const string ControllerName = "taskState";

    /// <summary>
    /// Initializes a new instance of the <see cref="TaskStateApiServiceClient" /> class. 
    /// </summary>
    /// <param name="config">Service configuration.</param>
    /// <param name="log">Logger.</param>
    /// <param name="httpSender">Service sender.</param>
    public TaskStateApiServiceClient(
        WebClientConfiguration config, ILog<TaskStateApiServiceClient> log, IHttpSender httpSender) :
        base(config, log, httpSender)
    {
    }

    /// <inheritdoc />
    public override ITaskStateApiServiceAsyncClient Service
        => this;

    /// <summary>
    /// Check if a task state exists with given state name is unique.<br />
    /// </summary>
    /// <param name="request">Check for uniqueness of state System Name request.</param>
    /// <returns>Response of success (true/false) or failure.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<bool>> CheckTaskStateSystemNameUniqueAsync(
        CheckTaskStateSystemNameUniqueRequest request)
    {
        // The boolean travels wrapped in a response, so a failed check can be told apart from a
        // false result.
        var task = this._httpSender.PostAsync<Response<bool>>(
                                                                request, ServiceName, ControllerName, "checkTaskStateSystemNameUnique");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Check if a task state exists with given state name is unique.<br />
    /// </summary>
    /// <param name="request">Check for uniqueness of state System Name request.</param>
    /// <returns>Response of success (true/false) or failure.<br />
    /// Errors:<br />
    /// see general pattern.
    /// <see cref="CheckTaskStateSystemNameUniqueAsync"/>
    ///</returns>
    public Response<bool> CheckTaskStateSystemNameUnique(
        CheckTaskStateSystemNameUniqueRequest request)
    {
        // A transport failure is logged and rethrown, never turned into a false result, so callers
        // must not read an exception as "not unique".
        try
        {
            return this._httpSender.Post<Response<bool>>(
                    request, ServiceName, ControllerName, "checkTaskStateSystemNameUnique");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Create task state.
    /// </summary>
    /// <param name="command">Add task state command.</param>
    /// <returns>Create result with the new task state ID.<br />
    /// This handler is a part of domain "Scheduling".<br />
    /// Can raise validation errors:<br />
    /// * ErrorCode=<c>CalendarEventInvalidTimeRange</c>, e.g., given <c>FromDate</c> is bigger or equal
    /// than <c>ToDate</c>.<br />
    /// </returns>
    public System.Threading.Tasks.Task<Response<CreateResult>> CreateTaskStateAsync(
        CreateTaskStateCommand command)
    {
        // The created identifier is returned inside the create result. Validation errors come back
        // in the response rather than as exceptions.
        var task = this._httpSender.PostAsync<Response<CreateResult>>(
                                                                                 command, ServiceName, ControllerName, "createTaskState");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Create task state.
    /// </summary>
    /// <param name="command">Add task state command.</param>
    /// <returns>Create result with the new task state ID.<br />
    /// This handler is a part of domain "Scheduling".<br />
    /// Can raise validation errors:<br />
    /// * ErrorCode=<c>CalendarEventInvalidTimeRange</c>, e.g., given <c>FromDate</c> is bigger or equal
    /// than <c>ToDate</c>.<br />
    /// <see cref="CreateTaskStateAsync"/>
    ///</returns>
    public Response<CreateResult> CreateTaskState(
        CreateTaskStateCommand command)
    {
        try
        {
            // The blocking create logs and rethrows, so a failed send never yields a partially
            // filled result.
            return this._httpSender.Post<Response<CreateResult>>(
                    command, ServiceName, ControllerName, "createTaskState");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Get all task states.
    /// </summary>
    /// <param name="request">Get all task states request.</param>
    /// <returns>
    /// The response for:
    /// GetAllTaskStatesRequest handler:<br />
    /// Gets the entire set of task states available from "any" storage without
    /// any specific filtering or action semantics, such as "most frequently used", "recent", etc.<br />
    /// On success, returns the task states collection;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<IList<TaskState>>> GetAllTaskStatesAsync(
        GetAllTaskStatesRequest request)
    {
        // The list type is part of the deserialization contract, and the server payload must be
        // readable as that list.
        var task = this._httpSender.PostAsync<Response<IList<TaskState>>>(
                                                                                     request, ServiceName, ControllerName, "getAllTaskStates");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Get all task states.
    /// </summary>
    /// <param name="request">Get all task states request.</param>
    /// <returns>
    /// The response for:
    /// GetAllTaskStatesRequest handler:<br />
    /// Gets the entire set of task states available from "any" storage without
    /// any specific filtering or action semantics, such as "most frequently used", "recent", etc.<br />
    /// On success, returns the task states collection;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// <see cref="GetAllTaskStatesAsync"/>
    ///</returns>
    public Response<IList<TaskState>> GetAllTaskStates(
        GetAllTaskStatesRequest request)
    {
        try
        {
            // This wraps the call so a failure is logged before it is rethrown.
            return this._httpSender.Post<Response<IList<TaskState>>>(
                    request, ServiceName, ControllerName, "getAllTaskStates");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Get task state.<br />
    /// </summary>
    /// <param name="request">Get Task State request.</param>
    /// <returns>The response for:
    /// GetTaskStateRequest handler.<br />
    /// Gets task state with its information.
    /// This is a part of the domain "Scheduling".<br />
    /// Attempts to find a <see cref="TaskState"/> record by its ID in the database,
    /// along with additional data extracted from the corresponding
    /// domain entity(TaskState entity in the "Scheduling" domain).<br />
    /// Returned response may have ErrorCode="TaskStateNotFound".<br />
    /// On success, returns the task state information;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<GetResult<TaskStateEntityResourceEditModel>>> GetTaskStateAsync(
        GetTaskStateRequest request)
    {
        // This returns the edit model shape. The by-id lookup below returns a different type, and
        // the two are not interchangeable.
        var task = this._httpSender.PostAsync<Response<GetResult<TaskStateEntityResourceEditModel>>>(
                                                                                     request, ServiceName, ControllerName, "getTaskState");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Get task state.<br />
    /// </summary>
    /// <param name="request">Get Task State request.</param>
    /// <returns>The response for:
    /// GetTaskStateRequest handler.<br />
    /// Gets task state with its information.
    /// This is a part of the domain "Scheduling".<br />
    /// Attempts to find a <see cref="TaskState"/> record by its ID in the database,
    /// along with additional data extracted from the corresponding
    /// domain entity(TaskState entity in the "Scheduling" domain).<br />
    /// Returned response may have ErrorCode="TaskStateNotFound".<br />
    /// On success, returns the task state information;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// <see cref="GetTaskStateAsync"/>
    ///  </returns>
    public Response<GetResult<TaskStateEntityResourceEditModel>> GetTaskState(
        GetTaskStateRequest request)
    {
        try
        {
            // A record that is not found comes back as an error code in the response. Only sender
            // exceptions reach the catch.
            return this._httpSender.Post<Response<GetResult<TaskStateEntityResourceEditModel>>>(
                    request, ServiceName, ControllerName, "getTaskState");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets metadata for a task state by its ID.
    /// </summary>
    /// <param name="request">Get task state by ID request.</param>
    /// <returns>
    /// The response for:
    /// GetTaskStateByIdRequest handler:<br />
    /// Looks for task state with its information.<br />
    /// Attempts to find a <see cref="TaskState"/> record by its ID in the database.
    /// This is a part of the domain "Scheduling".<br />
    /// On success, returns the task state metadata;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// * ErrorCode=<c>TaskStateNotFound</c>, when task state with such ID cannot be found.<br />
    /// </returns>
    public System.Threading.Tasks.Task<Response<GetResult<TaskState>>> GetTaskStateByIdAsync(
        GetTaskStateByIdRequest request)
    {
        // This is a lookup by identifier that returns the plain state type rather than the edit
        // model.
        var task = this._httpSender.PostAsync<Response<GetResult<TaskState>>>(
                                                                                request, ServiceName, ControllerName, "getTaskStateById");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Gets metadata for a task state by its ID.
    /// </summary>
    /// <param name="request">Get task state by ID request.</param>
    /// <returns>
    /// The response for:
    /// GetTaskStateByIdRequest handler:<br />
    /// Looks for task state with its information.<br />
    /// Attempts to find a <see cref="TaskState"/> record by its ID in the database.
    /// This is a part of the domain "Scheduling".<br />
    /// On success, returns the task state metadata;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// * ErrorCode=<c>TaskStateNotFound</c>, when task state with such ID cannot be found.<br />
    /// <see cref="GetTaskStateByIdAsync"/>
    ///  </returns>
    public Response<GetResult<TaskState>> GetTaskStateById(
        GetTaskStateByIdRequest request)
    {
        try
        {
            // This logs and rethrows the same way as the other blocking methods.
            return this._httpSender.Post<Response<GetResult<TaskState>>>(
                    request, ServiceName, ControllerName, "getTaskStateById");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Looks for task state by its system name.
    /// </summary>
    /// <param name="request">Get task state by System Name request.</param>
    /// <returns>The response for:
    /// GetTaskStateBySystemNameRequest handler:<br />
    /// Looks for task state by its system name, used as a unique identifier
    /// in the domain - it is unique across the respective grid of task states
    /// (<c>TaskStateGrid</c>).<br />
    /// On success, returns the task state metadata;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// * ErrorCode=<c>TaskStateBySystemNameNotFound</c>, when a task state
    /// by given system name cannot be found.<br />
    /// </returns>
    public System.Threading.Tasks.Task<Response<GetResult<TaskStateEntity>>> GetTaskStateBySystemNameAsync(
        GetTaskStateBySystemNameRequest request)
    {
        // Lookup by system name returns the entity type, which differs from both by-id variants.
        var task = this._httpSender.PostAsync<Response<GetResult<TaskStateEntity>>>(
                                                                                request, ServiceName, ControllerName, "getTaskStateBySystemName");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Looks for task state by its system name.
    /// </summary>
    /// <param name="request">Get task state by System Name request.</param>
    /// <returns>The response for:
    /// GetTaskStateBySystemNameRequest handler:<br />
    /// Looks for task state by its system name, used as a unique identifier
    /// in the domain - it is unique across the respective grid of task states
    /// (<c>TaskStateGrid</c>).<br />
    /// On success, returns the task state metadata;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// * ErrorCode=<c>TaskStateBySystemNameNotFound</c>, when a task state
    /// by given system name cannot be found.<br />
    /// <see cref="GetTaskStateBySystemNameAsync"/>
    ///  </returns>
    public Response<GetResult<TaskStateEntity>> GetTaskStateBySystemName(
        GetTaskStateBySystemNameRequest request)
    {
        try
        {
            // A missing system name is reported in the response. Exceptions here come from the
            // send itself.
            return this._httpSender.Post<Response<GetResult<TaskStateEntity>>>(
                    request, ServiceName, ControllerName, "getTaskStateBySystemName");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Looks for task states.
    /// </summary>
    /// <param name="request">Get task states request.</param>
    /// <returns>
    /// The response for:
    /// GetTaskStatesRequest handler:<br />
    /// Gets task states collection with their metadata.
    /// This is a part of the domain "Scheduling".<br />
    /// Uses TaskState entities in the "Scheduling" domain.<br />
    /// Attempts to find task states and their information,
    /// optionally also pages and sorts the results based on the request.<br />
    /// On success, returns the task states information list;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<ResponseList<KeyedResult<int, TaskStateEntityResourceEditModel>>> GetTaskStatesAsync(
        GetTaskStatesRequest request)
    {
        // The list response is keyed by an int, so each entry carries its key beside the edit
        // model.
        var task = this._httpSender.PostAsync<ResponseList<KeyedResult<int, TaskStateEntityResourceEditModel>>>(
                                                                                     request, ServiceName, ControllerName, "getTaskStates");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Looks for task states.
    /// </summary>
    /// <param name="request">Get task states request.</param>
    /// <see cref="GetTaskStatesAsync"/>
    /// <returns></returns>
    public ResponseList<KeyedResult<int, TaskStateEntityResourceEditModel>> GetTaskStates(
        GetTaskStatesRequest request)
    {
        try
        {
            // This logs and rethrows the same way as the other blocking methods.
            return this._httpSender.Post<ResponseList<KeyedResult<int, TaskStateEntityResourceEditModel>>>(
                    request, ServiceName, ControllerName, "getTaskStates");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Get task states by system names.
    /// </summary>
    /// <param name="request">Get task states by their system names request.</param>
    /// <returns>
    /// The response for:
    /// GetTaskStatesBySystemNamesRequest handler:<br />
    /// Looks for task states by their system names, used as unique identifiers
    /// in the domain.<br />
    /// On success, returns an (maybe empty) array of task states metadata;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<ResponseList<TaskStateEntity>> GetTaskStatesBySystemNamesAsync(
        GetTaskStatesBySystemNamesRequest request)
    {
        // By the handler's contract, an empty list is a valid success when none of the names
        // match.
        var task = this._httpSender.PostAsync<ResponseList<TaskStateEntity>>(
                                                                                request, ServiceName, ControllerName, "getTaskStatesBySystemNames");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Get task states by system names.
    /// </summary>
    /// <param name="request">Get task states by their system names request.</param>
    /// <returns>
    /// The response for:
    /// GetTaskStatesBySystemNamesRequest handler:<br />
    /// Looks for task states by their system names, used as unique identifiers
    /// in the domain.<br />
    /// On success, returns an (maybe empty) array of task states metadata;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// <see cref="GetTaskStatesBySystemNamesAsync"/>
    ///</returns>
    public ResponseList<TaskStateEntity> GetTaskStatesBySystemNames(
        GetTaskStatesBySystemNamesRequest request)
    {
        try
        {
            // This wraps the call so a failure is logged and then rethrown.
            return this._httpSender.Post<ResponseList<TaskStateEntity>>(
                    request, ServiceName, ControllerName, "getTaskStatesBySystemNames");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Checks if a state is used in system.
    /// </summary>
    /// <param name="request">Is task state used request.</param>
    /// <returns>
    /// The response for:
    /// IsStateUsedRequest handler:<br />
    /// Checks if a state is used in system.<br />
    /// Given task state IDs are used in querying if there are any Calendar Tasks,
    /// in scheduling domain, that use/refer to these task state IDs.<br />
    /// On success, returns a response with a value indicating if length of the
    /// task states array is not zero - any of given task state IDs are found used
    /// in the system.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<bool>> IsStateUsedAsync(
        IsStateUsedRequest request)
    {
        // The result is true when any of the given identifiers is in use. It does not say which
        // one.
        var task = this._httpSender.PostAsync<Response<bool>>(
                                                              request, ServiceName, ControllerName, "isStateUsed");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Checks if a state is used in system.
    /// </summary>
    /// <param name="request">Is task state used request.</param>
    /// <returns>
    /// The response for:
    /// IsStateUsedRequest handler:<br />
    /// Checks if a state is used in system.<br />
    /// Given task state IDs are used in querying if there are any Calendar Tasks,
    /// in scheduling domain, that use/refer to these task state IDs.<br />
    /// On success, returns a response with a value indicating if length of the
    /// task states array is not zero - any of given task state IDs are found used
    /// in the system.<br />
    /// Errors:<br />
    /// see general pattern.
    /// <see cref="IsStateUsedAsync"/>
    ///</returns>
    public Response<bool> IsStateUsed(
        IsStateUsedRequest request)
    {
        try
        {
            // On failure the exception is logged and rethrown rather than answered with false, so
            // a usage check cannot silently pass.
            return this._httpSender.Post<Response<bool>>(
                    request, ServiceName, ControllerName, "isStateUsed");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Checks if the given state display name is unique within taks states collection.<br />
    /// </summary>
    /// <param name="request">Check for uniqueness of state display name request.</param>
    /// <returns>
    /// The response for:
    /// IsTaskStateDisplayNameUniqueRequest handler:<br />
    /// Checks  if the given state name/title is unique within the grid of task states.<br />
    /// On success, returns the response with a value indicating
    /// whether the display name is unique in the grid;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<bool>> IsTaskStateDisplayNameUniqueAsync(
        IsTaskStateDisplayNameUniqueRequest request)
    {
        // Uniqueness is checked within the grid of task states, not across all of them.
        var task = this._httpSender.PostAsync<Response<bool>>(
                                                                request, ServiceName, ControllerName, "isTaskStateDisplayNameUnique");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Checks if the given state display name is unique within taks states collection.<br />
    /// </summary>
    /// <param name="request">Check for uniqueness of state display name request.</param>
    /// <returns>
    /// The response for:
    /// IsTaskStateDisplayNameUniqueRequest handler:<br />
    /// Checks  if the given state name/title is unique within the grid of task states.<br />
    /// On success, returns the response with a value indicating
    /// whether the display name is unique in the grid;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// <see cref="IsTaskStateDisplayNameUniqueAsync"/>
    ///</returns>
    public Response<bool> IsTaskStateDisplayNameUnique(
        IsTaskStateDisplayNameUniqueRequest request)
    {
        try
        {
            // This logs and rethrows the same way as the other blocking methods.
            return this._httpSender.Post<Response<bool>>(
                    request, ServiceName, ControllerName, "isTaskStateDisplayNameUnique");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Removes a task state.
    /// </summary>
    /// <param name="command">Delete task state command.</param>
    /// <returns>Unit response error or no content; if task state with given ID does not exist, returns response no content.<br />
    /// TaskStateInUse.</returns>
    public System.Threading.Tasks.Task<Response<Unit>> RemoveTaskStateAsync(
        RemoveTaskStateCommand command)
    {
        // Removing a state that does not exist returns no content. A state still in use is
        // reported in the response.
        var task = this._httpSender.PostAsync<Response<Unit>>(
                                                                                 command, ServiceName, ControllerName, "removeTaskState");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Removes a task state.
    /// </summary>
    /// <param name="command">Delete task state command.</param>
    /// <returns>Unit response error or no content; if task state with given ID does not exist, returns response no content.<br />
    /// TaskStateInUse.
    /// <see cref="RemoveTaskStateAsync"/>
    ///</returns>
    public Response<Unit> RemoveTaskState(
        RemoveTaskStateCommand command)
    {
        try
        {
            // Server-side refusals arrive in the response. Only exceptions are logged here before
            // they are rethrown.
            return this._httpSender.Post<Response<Unit>>(
                    command, ServiceName, ControllerName, "removeTaskState");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Update task state (metadata).
    /// </summary>
    /// <param name="command">Update task state command.</param>
    /// <returns>
    /// The response for:
    /// UpdateTaskStateCommand handler.<br />
    /// Updates the state metadata of an existing task state.<br />
    /// This is a part of the domain "Scheduling".<br />
    /// Returns error if the state with given ID is not found, or if the
    /// invocation update action fails due to validation errors.<br />
    /// On success, returns the response without content;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<Unit>> UpdateTaskStateAsync(
        UpdateTaskStateCommand command)
    {
        // The update returns a unit response, so the caller must re-read the state to see the
        // stored values.
        var task = this._httpSender.PostAsync<Response<Unit>>(
                                                                                 command, ServiceName, ControllerName, "updateTaskState");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Update task state (metadata).
    /// </summary>
    /// <param name="command">Update task state command.</param>
    /// <returns>
    /// The response for:
    /// UpdateTaskStateCommand handler.<br />
    /// Updates the state metadata of an existing task state.<br />
    /// This is a part of the domain "Scheduling".<br />
    /// Returns error if the state with given ID is not found, or if the
    /// invocation update action fails due to validation errors.<br />
    /// On success, returns the response without content;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// <see cref="UpdateTaskStateAsync"/>
    ///  </returns>
    public Response<Unit> UpdateTaskState(
        UpdateTaskStateCommand command)
    {
        try
        {
            // The blocking update logs the failure and rethrows it with the original trace.
            return this._httpSender.Post<Response<Unit>>(
                    command, ServiceName, ControllerName, "updateTaskState");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

}
