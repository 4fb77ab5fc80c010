using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
// Contracts such as item, attachment, etc
// Requests

namespace Qualara.Scheduling.Web.ServiceClients
{
/// <summary>
/// Auto-generated client for calendarTask CalendarTaskApiService.
/// Supports both sync and async.
/// </summary>
internal class CalendarTaskApiServiceClient : WebClient<ICalendarTaskApiServiceAsyncClient>, ICalendarTaskApiServiceAsyncClient, ICalendarTaskApiServiceClient
{
    /// <summary>
    /// All three dependencies go straight to the base class. Requests are sent through the base
    /// class's _httpSender field and failures are written through its _log field.
    /// </summary>
    public CalendarTaskApiServiceClient(WebClientConfiguration config, ILog<CalendarTaskApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }
    /// <summary>
    /// The base class exposes its service through this property, and this client is its own
    /// implementation of the async interface. Every caller of Service therefore gets this same
    /// instance, with no separate proxy.
    /// </summary>
    public override ICalendarTaskApiServiceAsyncClient Service { get { return this; } }

    /// <summary>
    /// Adds new assignees to existing task.
    /// Can be executed to all types of tasks by assignee. Booked worklogs are not affected.
    /// </summary>
    /// <param name="command">an instance of type AddAssigneeToTaskCommand</param>
    public System.Threading.Tasks.Task<Response<int>> AddAssigneeToTaskAsync(AddAssigneeToTaskCommand command)
    {
        // The async variant has no try/catch. A failure surfaces only through the returned task,
        // so it reaches the awaiting caller without being logged here. Only the synchronous
        // variants write the warning.
        var response = _httpSender.PostAsync<Response<int>>(command, "scheduling", "calendarTask", "addAssigneeToTask");
        response.ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// This is the synchronous counterpart of AddAssigneeToTaskAsync, with the same route and
    /// response type. Any change to one route string must be made in both variants, or they will
    /// call different endpoints.
    /// </summary>
    public Response<int> AddAssigneeToTask(AddAssigneeToTaskCommand command)
    {
        try
        {
            // Every call in this client is a POST to the route segments "scheduling",
            // "calendarTask" and the operation name, including read-only queries. The third
            // segment must match the server's operation name exactly. Renaming the method alone
            // leaves the route unchanged.
            return _httpSender.Post<Response<int>>(command, "scheduling", "calendarTask", "addAssigneeToTask");
        }
        catch (System.Exception ex)
        {
            // The whole exception text, including the stack trace and any inner exceptions, is
            // written at warning level before the exception is passed on. Callers must still
            // handle it, because logging here does not swallow the failure.
            _log.Warn(ex.ToString());
            // A bare throw rethrows the caught exception with its original stack trace. Writing
            // "throw ex" would reset the trace to this line and hide where the HTTP failure
            // happened.
            throw;
        }
    }

    /// <summary>
    /// Adds new attachment to existing task.
    /// Can be executed by the creator and assignees of task.
    /// </summary>
    /// <param name="command">an instance of type AddAttachmentToTaskCommand</param>
    public System.Threading.Tasks.Task<Response<int>> AddAttachmentToTaskAsync(AddAttachmentToTaskCommand command)
    {
        var response = _httpSender.PostAsync<Response<int>>(command, "scheduling", "calendarTask", "addAttachmentToTask");
        response.ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// This is the synchronous counterpart of AddAttachmentToTaskAsync. It posts to the same
    /// "addAttachmentToTask" operation and returns the same Response of int.
    /// </summary>
    public Response<int> AddAttachmentToTask(AddAttachmentToTaskCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>(command, "scheduling", "calendarTask", "addAttachmentToTask");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Changes assignees of existing tasks.
    /// Used to re-assign offboarded employees when deactivating their login.
    /// Originally, tasks are owned by organizational units and only their responsible employee-login is automatically set as a new organizer.
    /// But in some cases, when tasks are organized by an employee (e.g. for privat tasks), the logged-in employee of this organizer must be changed,
    /// To use an active account otherwise these tasks cannot be synced with a external calendar - the initial creator must be re-assigned / replaced.
    /// Only tasks of organizer-type "Employee" are affected.
    /// Worklogs that were already booked on tasks of an employee to be replaced will not be changed by this command.
    /// </summary>
    /// <param name="command">an instance of type ChangeAssigneesOfTasksCommand</param>
    public System.Threading.Tasks.Task<Response<System.Collections.Generic.List<int>>> ChangeAssigneesOfTasksAsync(ChangeAssigneesOfTasksCommand command)
    {
        // The response carries a list of ints rather than a single value, so callers must expect
        // zero or more entries. An empty list is a valid result that the client passes through
        // unchanged.
        var response = _httpSender.PostAsync<Response<System.Collections.Generic.List<int>>>(command, "scheduling", "calendarTask", "changeAssigneesOfTasks");
        response.ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// This is the synchronous counterpart of ChangeAssigneesOfTasksAsync. It logs any failure as a
    /// warning and then rethrows it.
    /// </summary>
    public Response<System.Collections.Generic.List<int>> ChangeAssigneesOfTasks(ChangeAssigneesOfTasksCommand command)
    {
        try
        {
            return _httpSender.Post<Response<System.Collections.Generic.List<int>>>(command, "scheduling", "calendarTask", "changeAssigneesOfTasks");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Changes the states for given tasks.
    /// </summary>
    /// <param name="command">an instance of type ChangeTaskStatesCommand</param>
    public System.Threading.Tasks.Task<Response<Unit>> ChangeTaskStatesAsync(ChangeTaskStatesCommand command)
    {
        // Unit in the response type means a successful call returns no payload. Success or failure
        // has to be read from the Response wrapper itself.
        var response = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "calendarTask", "changeTaskStates");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<Unit> ChangeTaskStates(ChangeTaskStatesCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "scheduling", "calendarTask", "changeTaskStates");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Changes the type of a task.
    /// Only missing values (null) are completed. BreakFlag is set to false if any worklog are available.
    /// Associated worklogs are automatically updated according to the new task type.
    /// </summary>
    /// <param name="command">an instance of type ChangeTaskTypeCommand</param>
    public System.Threading.Tasks.Task<Response<Unit>> ChangeTaskTypeAsync(ChangeTaskTypeCommand command)
    {
        // "changeTaskType" and "changeTypeOfTask" are two distinct operations with different
        // server rules. Keep each method bound to its own route string and do not merge them
        // because the names look alike.
        var response = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "calendarTask", "changeTaskType");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<Unit> ChangeTaskType(ChangeTaskTypeCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "scheduling", "calendarTask", "changeTaskType");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Changes the task type of existing tasks and updates the worklogs, as well.
    /// Only not visible tasks can be changed.
    /// </summary>
    /// <param name="command">an instance of type ChangeTypeOfTaskCommand</param>
    public System.Threading.Tasks.Task<Response<Unit>> ChangeTypeOfTaskAsync(ChangeTypeOfTaskCommand command)
    {
        // This posts to "changeTypeOfTask", which is not the same route as ChangeTaskType.
        // Swapping the strings would send commands to the operation with the other rules.
        var response = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "calendarTask", "changeTypeOfTask");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<Unit> ChangeTypeOfTask(ChangeTypeOfTaskCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "scheduling", "calendarTask", "changeTypeOfTask");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Checks booked-worklogs of given intention.
    /// </summary>
    /// <param name="request">Wrapper for task-ids and intention</param>
    public System.Threading.Tasks.Task<Response<TaskHasBookedWorklogsCheckingResult>> CheckTaskHasBookedWorklogsAsync(CheckTaskHasBookedWorklogsRequest request)
    {
        // The request object is posted as the body even though this is a check, so the call goes
        // over POST like every other operation here.
        var response = _httpSender.PostAsync<Response<TaskHasBookedWorklogsCheckingResult>>(request, "scheduling", "calendarTask", "checkTaskHasBookedWorklogs");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<TaskHasBookedWorklogsCheckingResult> CheckTaskHasBookedWorklogs(CheckTaskHasBookedWorklogsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<TaskHasBookedWorklogsCheckingResult>>(request, "scheduling", "calendarTask", "checkTaskHasBookedWorklogs");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Cloning returns a TaskReference, the same response type as creating and updating a task.
    /// Callers can handle the result of all three in the same way.
    /// </summary>
    public System.Threading.Tasks.Task<Response<TaskReference>> CloneTaskAsync(CloneTaskCommand command)
    {
        var response = _httpSender.PostAsync<Response<TaskReference>>(command, "scheduling", "calendarTask", "cloneTask");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<TaskReference> CloneTask(CloneTaskCommand command)
    {
        try
        {
            return _httpSender.Post<Response<TaskReference>>(command, "scheduling", "calendarTask", "cloneTask");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Creates a new task.
    /// </summary>
    /// <param name="command">an instance of type CreateTaskCommand</param>
    public System.Threading.Tasks.Task<Response<TaskReference>> CreateTaskAsync(CreateTaskCommand command)
    {
        // The returned TaskReference is the only handle the caller gets back to the new task.
        var response = _httpSender.PostAsync<Response<TaskReference>>(command, "scheduling", "calendarTask", "createTask");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<TaskReference> CreateTask(CreateTaskCommand command)
    {
        try
        {
            return _httpSender.Post<Response<TaskReference>>(command, "scheduling", "calendarTask", "createTask");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Deletes an attachment from existing task.
    /// Can be executed by the creator of the task, the responsible employee, employees assigned to the task and the organizer of the task.
    /// </summary>
    /// <param name="command">an instance of type DeleteAttachmentFromTaskCommand</param>
    public System.Threading.Tasks.Task<Response<Unit>> DeleteAttachmentFromTaskAsync(DeleteAttachmentFromTaskCommand command)
    {
        var response = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "calendarTask", "deleteAttachmentFromTask");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<Unit> DeleteAttachmentFromTask(DeleteAttachmentFromTaskCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "scheduling", "calendarTask", "deleteAttachmentFromTask");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Deletes a task.
    /// </summary>
    /// <param name="command">an instance of type DeleteTaskCommand</param>
    public System.Threading.Tasks.Task<Response<DeleteTaskResult>> DeleteTaskAsync(DeleteTaskCommand command)
    {
        // Deletion answers with a DeleteTaskResult rather than Unit, so the caller gets a result
        // object back. The wrapper should not be checked for success alone.
        var response = _httpSender.PostAsync<Response<DeleteTaskResult>>(command, "scheduling", "calendarTask", "deleteTask");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<DeleteTaskResult> DeleteTask(DeleteTaskCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteTaskResult>>(command, "scheduling", "calendarTask", "deleteTask");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets existing task with additional options given in request.
    /// </summary>
    /// <param name="request">request</param>
    public System.Threading.Tasks.Task<Response<GetResult<CalendarTask>>> GetTaskAsync(GetTaskRequest request)
    {
        // The task comes wrapped in GetResult inside Response, so a caller has to unwrap two
        // layers to reach the CalendarTask.
        var response = _httpSender.PostAsync<Response<GetResult<CalendarTask>>>(request, "scheduling", "calendarTask", "getTask");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<GetResult<CalendarTask>> GetTask(GetTaskRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<CalendarTask>>>(request, "scheduling", "calendarTask", "getTask");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets an attachment of existing task.
    /// </summary>
    /// <param name="request">including task- and attachment-id</param>
    /// <returns>found attachment</returns>
    public System.Threading.Tasks.Task<Response<GetResult<ICalendarItemAttachment>>> GetTaskAttachmentAsync(GetTaskAttachmentRequest request)
    {
        // The payload is deserialised as the ICalendarItemAttachment interface type. Any change to
        // this type argument must keep it matching the contract the server writes.
        var response = _httpSender.PostAsync<Response<GetResult<ICalendarItemAttachment>>>(request, "scheduling", "calendarTask", "getTaskAttachment");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<GetResult<ICalendarItemAttachment>> GetTaskAttachment(GetTaskAttachmentRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<ICalendarItemAttachment>>>(request, "scheduling", "calendarTask", "getTaskAttachment");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets identifiers of tasks by assignees.
    /// </summary>
    /// <param name="request">GetTaskIdsByAssigneeRequest</param>
    /// <returns>Keyed-result for each Assignee</returns>
    public System.Threading.Tasks.Task<ResponseList<KeyedResult<int, TaskIdsByAssigneeResult>>> GetTaskIdsByAssigneeAsync(GetTaskIdsByAssigneeRequest request)
    {
        // This returns a ResponseList of KeyedResult entries keyed by int rather than a Response.
        // Callers receive one keyed entry per item instead of a single payload.
        var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, TaskIdsByAssigneeResult>>>(request, "scheduling", "calendarTask", "getTaskIdsByAssignee");
        response.ConfigureAwait(false);
        return response;
    }

    public ResponseList<KeyedResult<int, TaskIdsByAssigneeResult>> GetTaskIdsByAssignee(GetTaskIdsByAssigneeRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<KeyedResult<int, TaskIdsByAssigneeResult>>>(request, "scheduling", "calendarTask", "getTaskIdsByAssignee");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets identifiers of tasks by creators.
    /// </summary>
    /// <param name="request">GetTaskIdsByCreatorRequest</param>
    /// <returns>Keyed-result for each FirstOrganizer</returns>
    public System.Threading.Tasks.Task<ResponseList<KeyedResult<int, TaskIdsByCreatorResult>>> GetTaskIdsByCreatorAsync(GetTaskIdsByCreatorRequest request)
    {
        // This is keyed in the same way as GetTaskIdsByAssigneeAsync, with one KeyedResult of int
        // per entry. The value type here is TaskIdsByCreatorResult.
        var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, TaskIdsByCreatorResult>>>(request, "scheduling", "calendarTask", "getTaskIdsByCreator");
        response.ConfigureAwait(false);
        return response;
    }

    public ResponseList<KeyedResult<int, TaskIdsByCreatorResult>> GetTaskIdsByCreator(GetTaskIdsByCreatorRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<KeyedResult<int, TaskIdsByCreatorResult>>>(request, "scheduling", "calendarTask", "getTaskIdsByCreator");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets relevance ranges of existing tasks.
    /// </summary>
    /// <param name="request">GetTaskRelevanceRangesRequest</param>
    /// <returns>Keyed-result for each Task-Id</returns>
    public System.Threading.Tasks.Task<ResponseList<KeyedResult<int, CalendarItemRelevanceRange>>> GetTaskRelevanceRangesAsync(GetTaskRelevanceRangesRequest request)
    {
        // This is keyed per int, and each entry carries a CalendarItemRelevanceRange.
        var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, CalendarItemRelevanceRange>>>(request, "scheduling", "calendarTask", "getTaskRelevanceRanges");
        response.ConfigureAwait(false);
        return response;
    }

    public ResponseList<KeyedResult<int, CalendarItemRelevanceRange>> GetTaskRelevanceRanges(GetTaskRelevanceRangesRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<KeyedResult<int, CalendarItemRelevanceRange>>>(request, "scheduling", "calendarTask", "getTaskRelevanceRanges");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets all existing tasks limited by maximum relevance date.
    /// </summary>
    /// <param name="request">request</param>
    /// <returns>array of found tasks</returns>
    public System.Threading.Tasks.Task<Response<System.Collections.ObjectModel.ReadOnlyCollection<CalendarTask>>> GetTasksAsync(GetTasksRequest request)
    {
        // The result is deserialised into a ReadOnlyCollection, so callers cannot add to or remove
        // from the returned list.
        var response = _httpSender.PostAsync<Response<System.Collections.ObjectModel.ReadOnlyCollection<CalendarTask>>>(request, "scheduling", "calendarTask", "getTasks");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<System.Collections.ObjectModel.ReadOnlyCollection<CalendarTask>> GetTasks(GetTasksRequest request)
    {
        try
        {
            return _httpSender.Post<Response<System.Collections.ObjectModel.ReadOnlyCollection<CalendarTask>>>(request, "scheduling", "calendarTask", "getTasks");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets tasks by criteria, search-term, filters or task ids.
    /// Takes the additional options specified in the request into account.
    /// </summary>
    /// <param name="request">Tasks-By-Criteria-Request</param>
    /// <returns>matched tasks</returns>
    public System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<CalendarTask>>> GetTasksByCriteriaAsync(GetTasksByCriteriaRequest request)
    {
        // GetTasksByCriteria and GetTasksByFilter share the IList of CalendarTask response type
        // but post to different routes. The type alone does not show which operation was called.
        var response = _httpSender.PostAsync<Response<System.Collections.Generic.IList<CalendarTask>>>(request, "scheduling", "calendarTask", "getTasksByCriteria");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<System.Collections.Generic.IList<CalendarTask>> GetTasksByCriteria(GetTasksByCriteriaRequest request)
    {
        try
        {
            return _httpSender.Post<Response<System.Collections.Generic.IList<CalendarTask>>>(request, "scheduling", "calendarTask", "getTasksByCriteria");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// This has the same response shape as GetTasksByCriteriaAsync but posts to the
    /// "getTasksByFilter" route.
    /// </summary>
    public System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<CalendarTask>>> GetTasksByFilterAsync(GetTasksByFilterRequest request)
    {
        var response = _httpSender.PostAsync<Response<System.Collections.Generic.IList<CalendarTask>>>(request, "scheduling", "calendarTask", "getTasksByFilter");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<System.Collections.Generic.IList<CalendarTask>> GetTasksByFilter(GetTasksByFilterRequest request)
    {
        try
        {
            return _httpSender.Post<Response<System.Collections.Generic.IList<CalendarTask>>>(request, "scheduling", "calendarTask", "getTasksByFilter");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets the number of tasks by the given information.
    /// </summary>
    /// <param name="request">request</param>
    /// <returns>number of found tasks</returns>
    public System.Threading.Tasks.Task<Response<int>> GetTasksCountAsync(GetTasksCountRequest request)
    {
        // The count comes back as an int inside Response. This is the same shape as the responses
        // of AddAssigneeToTask and AddAttachmentToTask.
        var response = _httpSender.PostAsync<Response<int>>(request, "scheduling", "calendarTask", "getTasksCount");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<int> GetTasksCount(GetTasksCountRequest request)
    {
        try
        {
            return _httpSender.Post<Response<int>>(request, "scheduling", "calendarTask", "getTasksCount");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets existing tasks matching the given criteria in the specified list or in all tasks if no ids are specified
    /// Additional options can be given in request.
    /// </summary>
    /// <param name="request">request</param>
    /// <returns>got list</returns>
    public System.Threading.Tasks.Task<Response<GetListResult<CalendarTask>>> GetTasksListAsync(GetTasksListRequest request)
    {
        // The results come in a GetListResult wrapper rather than a bare collection, so callers
        // have to unwrap it to reach the tasks.
        var response = _httpSender.PostAsync<Response<GetListResult<CalendarTask>>>(request, "scheduling", "calendarTask", "getTasksList");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<GetListResult<CalendarTask>> GetTasksList(GetTasksListRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetListResult<CalendarTask>>>(request, "scheduling", "calendarTask", "getTasksList");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets tasks packet including tasks and respective worklogs.
    /// </summary>
    /// <param name="request">request</param>
    /// <returns>tasks packet</returns>
    public System.Threading.Tasks.Task<Response<CalendarTasksPacket>> GetTasksPacketAsync(GetTasksPacketRequest request)
    {
        // The packet type carries the tasks and their data in one response, so one round trip
        // replaces separate task and worklog queries.
        var response = _httpSender.PostAsync<Response<CalendarTasksPacket>>(request, "scheduling", "calendarTask", "getTasksPacket");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<CalendarTasksPacket> GetTasksPacket(GetTasksPacketRequest request)
    {
        try
        {
            return _httpSender.Post<Response<CalendarTasksPacket>>(request, "scheduling", "calendarTask", "getTasksPacket");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets tasks page including tasks and optionally worklogs.
    /// If WorklogFromDate is set in GetTasksPageRequest, it will also fetch inactive tasks (which are not-relevant-to-client) that have worklogs in the date range specified 
    /// </summary>
    /// <param name="request">request</param>
    /// <returns>tasks page result</returns>
    public System.Threading.Tasks.Task<Response<CalendarTasksPageResult>> GetTasksPageAsync(GetTasksPageRequest request)
    {
        // Which tasks appear in the page depends on the fields set in the request, and the server
        // applies that logic. This client passes the request through unchanged.
        var response = _httpSender.PostAsync<Response<CalendarTasksPageResult>>(request, "scheduling", "calendarTask", "getTasksPage");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<CalendarTasksPageResult> GetTasksPage(GetTasksPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<CalendarTasksPageResult>>(request, "scheduling", "calendarTask", "getTasksPage");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// A lookup returns a mutable List of CalendarTask. That differs from the ReadOnlyCollection
    /// returned by GetTasks and the IList returned by the criteria and filter queries.
    /// </summary>
    public System.Threading.Tasks.Task<Response<System.Collections.Generic.List<CalendarTask>>> LookupTaskAsync(LookupTaskRequest request)
    {
        var response = _httpSender.PostAsync<Response<System.Collections.Generic.List<CalendarTask>>>(request, "scheduling", "calendarTask", "lookupTask");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<System.Collections.Generic.List<CalendarTask>> LookupTask(LookupTaskRequest request)
    {
        try
        {
            return _httpSender.Post<Response<System.Collections.Generic.List<CalendarTask>>>(request, "scheduling", "calendarTask", "lookupTask");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Removes assignees from given existing task.
    /// </summary>
    /// <param name="command">an instance of type RemoveAssigneeFromTaskCommand</param>
    public System.Threading.Tasks.Task<Response<Unit>> RemoveAssigneeFromTaskAsync(RemoveAssigneeFromTaskCommand command)
    {
        // A successful removal returns Unit, so callers learn the outcome only from the Response
        // wrapper.
        var response = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "calendarTask", "removeAssigneeFromTask");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<Unit> RemoveAssigneeFromTask(RemoveAssigneeFromTaskCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "scheduling", "calendarTask", "removeAssigneeFromTask");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Deletion locks can only be used by datamigration and integration tests where it is needed for tasks to exist for later tests, e.g. testing worklog-relevance-ranges
    /// </summary>
    /// <param name="command">an instance of type SetTaskDeletionLocksCommand</param>
    public System.Threading.Tasks.Task<Response<Unit>> SetTaskDeletionLocksAsync(SetTaskDeletionLocksCommand command)
    {
        // This posts the command the same way as all other operations. Any restriction on who may
        // set deletion locks is not enforced in this client.
        var response = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "calendarTask", "setTaskDeletionLocks");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<Unit> SetTaskDeletionLocks(SetTaskDeletionLocksCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "scheduling", "calendarTask", "setTaskDeletionLocks");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Sets all tasks of given organizational units to visible.
    /// </summary>
    /// <param name="command">an instance of type SetTasksOrganizationalUnitCommand</param>
    public System.Threading.Tasks.Task<Response<Unit>> SetTasksOrganizationalUnitAsync(SetTasksOrganizationalUnitCommand command)
    {
        // This is a plain pass-through. Which tasks become visible is decided entirely by the
        // server from the command's content.
        var response = _httpSender.PostAsync<Response<Unit>>(command, "scheduling", "calendarTask", "setTasksOrganizationalUnit");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<Unit> SetTasksOrganizationalUnit(SetTasksOrganizationalUnitCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "scheduling", "calendarTask", "setTasksOrganizationalUnit");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Updates an existing task.
    /// </summary>
    /// <param name="command">an instance of type UpdateTaskCommand</param>
    public System.Threading.Tasks.Task<Response<TaskReference>> UpdateTaskAsync(UpdateTaskCommand command)
    {
        // Updating answers with a TaskReference, the same type as CreateTask and CloneTask.
        var response = _httpSender.PostAsync<Response<TaskReference>>(command, "scheduling", "calendarTask", "updateTask");
        response.ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// This is the synchronous counterpart of UpdateTaskAsync. It logs any failure as a warning and
    /// then rethrows it.
    /// </summary>
    public Response<TaskReference> UpdateTask(UpdateTaskCommand command)
    {
        try
        {
            return _httpSender.Post<Response<TaskReference>>(command, "scheduling", "calendarTask", "updateTask");
        }
        catch (System.Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

}
}
