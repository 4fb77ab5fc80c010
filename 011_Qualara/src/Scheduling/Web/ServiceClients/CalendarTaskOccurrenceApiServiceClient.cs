using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Client for the service Qualara.Scheduling.Api.CalendarTaskOccurrenceApiService.
/// </summary>
internal class CalendarTaskOccurrenceApiServiceClient :
    WebClient<ICalendarTaskOccurrenceApiServiceAsyncClient>,
    ICalendarTaskOccurrenceApiServiceAsyncClient,
    ICalendarTaskOccurrenceApiServiceClient
{
    /// <summary>
    /// This shares the service name with the other scheduling clients, so only the controller
    /// segment below tells their routes apart.
    /// </summary>
    private const string ServiceName = "scheduling";
    /// <summary>
    /// This controller differs from the one used by the occurrence-as-task client, even though both
    /// expose an updateTaskOccurrence action.
    /// </summary>
    private const string ControllerName = "calendarTaskOccurrence";

    /// <summary>
    /// Initializes a new instance of the <see cref="CalendarTaskOccurrenceApiServiceClient" /> class. 
    /// </summary>
    /// <param name="config">Service configuration.</param>
    /// <param name="log">Logger.</param>
    /// <param name="httpSender">Service sender.</param>
    public CalendarTaskOccurrenceApiServiceClient(
        WebClientConfiguration config, ILog<CalendarTaskOccurrenceApiServiceClient> log, IHttpSender httpSender) :
        base(config, log, httpSender)
    {
    }

    /// <inheritdoc />
    public override ICalendarTaskOccurrenceApiServiceAsyncClient Service
        => this;
    
    /// <summary>
    /// Adds assignee to task occurrence.
    /// </summary>
    /// <param name="command">Add assignee to task occurrence command.</param>
    /// <returns>
    /// AddAssigneeToTaskOccurrenceCommand handler:<br />
    /// Adds assignee (identity user id) to <see cref="TaskOccurrence"/> record
    /// assignee list and ensures it is persisted to database.<br />
    /// * If assignee already is set on <see cref="TaskOccurrence"/> record,<br />
    /// no changes are saved to Db and response returns task reference data.<br />
    /// * Additinally. if system user exists with given id but a corresponding delegation
    /// (Scheduling.Db.Model.Delegation) does not exists, then it is created
    ///
    /// Send domain entity changed event to notify that task occurrence assigness have changed.
    ///
    /// On success, returns a response with task occurrence reference data, otherwise a response error message.<br />
    /// Errors:<br />
    /// * ErrorCode=<c>TaskNotFound</c>, the <c>TaskOccurrence.TaskId</c> not found.<br />
    /// * ErrorCode=<c>TaskOccurrenceNotFound</c>, the <c>TaskOccurrence.Id</c> not found.<br />
    /// * ErrorCode=<c>IdentityUserNotFound</c>, the given identity user id not found.
    /// E.g. <c>ErrorIds=["007E8400-E29B-41D4-A716-ABCDEFABCDEF"]</c>.<br />
    /// </returns>
    public System.Threading.Tasks.Task<Response<TaskOccurrenceReference>> AddAssigneeToTaskOccurrenceAsync(
        AddAssigneeToTaskOccurrenceCommand command)
    {
        // The returned task is handed back without being awaited. Any failure therefore surfaces
        // only when the caller awaits it, and nothing is logged in this class.
        var task = this._httpSender.PostAsync<Response<TaskOccurrenceReference>>(
                                                                                 command, ServiceName, ControllerName, "addAssigneeToTaskOccurrence");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Adds assignee to task occurrence.
    /// </summary>
    /// <param name="command">Add assignee to task occurrence command.</param>
    /// <see cref="AddAssigneeToTaskOccurrenceAsync"/>
    /// <returns></returns>
    public Response<TaskOccurrenceReference> AddAssigneeToTaskOccurrence(AddAssigneeToTaskOccurrenceCommand command)
    {
        // Logging happens only on the blocking path. A failed call is logged once here and then
        // propagates unchanged.
        try
        {
            return this._httpSender.Post<Response<TaskOccurrenceReference>>(
                                                                                  command, ServiceName, ControllerName, "addAssigneeToTaskOccurrence");
        }
        catch (System.Exception e)
        {
            // The logger receives the whole exception string, so inner exceptions and stack frames
            // land in one entry.
            this._log.Warn(e.ToString());
            // Rethrowing keeps the caller's view identical to calling the sender directly, with
            // the log entry as the only side effect.
            throw;
        }
    }

    /// <summary>
    /// Change assigneess of multiple task occurrences.
    /// </summary>
    /// <param name="command">Change assigneess of task occurrences command.</param>
    /// <returns>
    /// ChangeAssigneesOfTaskOccurrencesCommand handler:<br />
    /// Replaces the existing set of assignees for multiple specified
    /// <see cref="TaskOccurrence"/> records with the given user ids.<br />
    /// Updates the assignee list of each <see cref="TaskOccurrence"/> entity
    /// identified by the provided IDs to match the given set of user ids.<br />
    /// Only differences are saved to Db: if new assignees are added they are persisted
    /// to Db; and if assignees are removed from <see cref="TaskOccurrence.Assignees"/> collection,
    /// they are deleted from Db if not assigned anywhere else. <br />
    /// Additinally. if system user exists with given id, but a corresponding delegation
    /// (Scheduling.Db.Model.Delegation) does not exists, then it is created,
    /// and a default delegation is created if needed.<br />
    /// Send domain entity changed events to notify that task occurrence assigness have changed.
    /// On success, returns a response with a list of updated task occurrence references;
    /// otherwise a response error message.
    /// Errors:<br />
    /// * ErrorCode=<c>TaskOccurrenceNotFound</c>, the <c>TaskOccurrence.TaskId</c> not found.<br />
    /// * ErrorCode=<c>IdentityUserNotFound</c>, the given identity user id not found.
    /// E.g. <c>ErrorIds=["007E8400-E29B-41D4-A716-ABCDEFABCDEF"]</c>.<br />
    /// </returns>
    public System.Threading.Tasks.Task<Response<List<TaskOccurrenceReference>>> ChangeAssigneesOfTaskOccurrencesAsync(
        ChangeAssigneesOfTaskOccurrencesCommand command)
    {
        // The response is a list of references, one per occurrence that was changed in the single
        // posted command. It is not a single reference.
        var task = this._httpSender.PostAsync<Response<List<TaskOccurrenceReference>>>(
                                                                                 command, ServiceName, ControllerName, "changeAssigneesOfTaskOccurrences");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Change assigneess of multiple task occurrences.
    /// </summary>
    /// <param name="command">Change assigneess of task occurrences command.</param>
    /// <see cref="ChangeAssigneesOfTaskOccurrencesAsync"/>
    /// <returns></returns>
    public Response<List<TaskOccurrenceReference>> ChangeAssigneesOfTaskOccurrences(ChangeAssigneesOfTaskOccurrencesCommand command)
    {
        // This logs and rethrows the same way as the other blocking methods, so a caller must
        // still catch the exception itself.
        try
        {
            return this._httpSender.Post<Response<List<TaskOccurrenceReference>>>(
                                                                                  command, ServiceName, ControllerName, "changeAssigneesOfTaskOccurrences");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Deletes a task occurrence from calendar.
    /// </summary>
    /// <param name="command">Delete task occurrence command.</param>
    /// <returns>
    /// The response for:
    /// DeleteTaskOccurrenceCommand handler:<br />
    /// Deletes the <see cref="TaskOccurrence"/> record from the database if it exists,
    /// including any <see cref="TaskOccurrenceAssignee"/> records. <br />
    /// This operation is considered idempotent - multiple calls to delete
    /// the same <see cref="TaskOccurrence"/> record will not cause an error, and the same result
    /// (the task occurrence being missing or deleted) is returned.<br />
    /// Also it does not perform any assignee checks.<br />
    /// On successful deletion (or if task occurrence not found), returns a response with no content;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<Unit>> DeleteTaskOccurrenceAsync(DeleteTaskOccurrenceCommand command)
    {
        // Deletion is posted as a command and answers with a unit response. By the handler's
        // contract, an occurrence that is already missing is not an error.
        var task = this._httpSender.PostAsync<Response<Unit>>(
                                                                                 command, ServiceName, ControllerName, "deleteTaskOccurrence");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Deletes a task occurrence from calendar.
    /// </summary>
    /// <param name="command">Delete task occurrence command.</param>
    /// <see cref="DeleteTaskOccurrenceAsync"/>
    /// <returns></returns>
    public Response<Unit> DeleteTaskOccurrence(DeleteTaskOccurrenceCommand command)
    {
        // A missing occurrence comes back as a normal response rather than an exception, so only
        // transport-level failures reach this catch.
        try
        {
            return this._httpSender.Post<Response<Unit>>(
                                                                                  command, ServiceName, ControllerName, "deleteTaskOccurrence");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets task occurrences that are not scheduled, in a paged format.
    /// </summary>
    /// <param name="request">Get not scheduled tasks occurrences page request.</param>
    /// <returns>
    /// The response for:
    /// GetNotScheduledTasksOccurrencesPageRequest handler:<br />
    /// Queries task occurrences that are not scheduled - do not have a start date
    /// (start date is null), as well as paginated response data
    /// (the total number of such records, with the current page specified in the request,
    /// and paginated result data, as well as total page information.)<br />
    /// This is used aside from calendar get occurrences as this represents unscheduled tasks (sometimes called appoitments),
    /// which are calendar tasks that does not have a time (start) yet. And the user decides either Unschedule an occurrence
    /// in calendar, which makes it a "backlog" type occurrence, or vice versa.<br />
    /// On success, returns a response with <c>TasksOccurrencesPageResult</c>
    /// containing the paginated task occurrences and paging information;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<TasksOccurrencesPageResult>> GetNotScheduledTasksOccurrencesPageAsync(
        GetNotScheduledTasksOccurrencesPageRequest request)
    {
        // The request is passed by name here while the other arguments stay positional or named.
        // Changing the argument order must keep the request first.
        var task = this._httpSender.PostAsync<Response<TasksOccurrencesPageResult>>(request: request,
               ServiceName,
               ControllerName,
               "getNotScheduledTasksOccurrencesPage");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Gets task occurrences that are not scheduled, in a paged format.
    /// </summary>
    /// <param name="request">Get not scheduled tasks occurrences page request.</param>
    /// <see cref="GetNotScheduledTasksOccurrencesPageAsync"/>
    /// <returns></returns>
    public Response<TasksOccurrencesPageResult> GetNotScheduledTasksOccurrencesPage(GetNotScheduledTasksOccurrencesPageRequest request)
    {
        // Paging failures reported by the server arrive inside the response. Only exceptions
        // thrown by the sender are logged here.
        try
        {
            return this._httpSender.Post<Response<TasksOccurrencesPageResult>>(request: request,
               ServiceName,
               ControllerName,
               "getNotScheduledTasksOccurrencesPage");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets scheduled task occurrences during calendar events with an optional date.
    /// </summary>
    /// <param name="request">Get task occurrences request.</param>
    /// <returns>
    /// The response for:
    /// GetTasksOccurrencesRequest handler:<br />
    /// Gets scheduled task occurrences during calendar events with an optional date.<br />
    /// for all calendar events (if not specified on request (<c>GetTasksOccurrencesRequest.CalendarEventIds</c>)),
    /// or just specified calendar events.<br />
    /// Only scheduled calendar tasks are looked for, which means only those occurrence
    /// record having a start date.<br />
    /// The pick date can be null, in which case all occurrences are returned from all time (whole table);
    /// otherwise it must be a specific date (let be no specific time and - kind) which is
    /// interpreted in user's calendar time zone - this is why task occurrences are looked for in
    /// the range (times) [fromIsoDate, toIsoDate] then, e.g., is [<c>2025-05-15 00:00 GMT</c>,
    /// <c>2025-05-16 00:00 GMT</c>) if user time zone is GMT and date is
    /// <c>CalendarTasksOccurrencesContext.IncomingDate = 2025-05-15 00:00 GMT</c>;
    /// but if user time zone would be, e.g., GMT+1 then user pick of <c>2025-05-15</c> would mean 
    /// [<c>2025-05-14 23:00 GMT</c>, <c>2025-05-15 23:00 GMT</c>)
    /// <list type="bullet">
    /// <item>00:00 at calendar event's time zone - which in itself is, e.g.,
    /// local time at GMT+0 and can't be since calendar tasks are created and scheduled
    /// for the following day, never for the same day. This - user manually "picks"
    /// a future date!<br /></item>
    /// <item>And in case of unscheduling multiple task occurrences, this is used and guaranteed
    /// to return the same day records as they were for rescheduling.</item>
    /// </list>
    /// Returns task occurrences grouped by calendar event ID, with each calendar event <see cref="CalendarEvent"/>,
    /// along with their associated calendar tasks that occur during the event period.<br />
    /// Includes:<br />
    /// * Calendar event names and IDs<br />
    /// * Calendar tasks with occurrence details. Includes basic CalendarTask and the TaskState associated
    /// with them, TaskOccurrenceAssignee info, and Project info; the TaskState associated with the Project of these tasks.<br />
    /// * Task occurrence assignees info result is included for each <see cref="TaskOccurrence"/> given,
    /// with each assignee <see cref="User"/>'s email and display name set. Another way of mentioning, each user
    /// object (which has an UID to identity), has two string properties not by default from somewhere else,
    /// since we fetch it from our identity server: <c>Email</c>, <c>DisplayName</c>.<br />
    /// * Unique assignees info list is included in <c>TaskOccurrenceInfo</c> result.<br />
    /// Sorted by occurrence start date (from <c>CalendarEvent.FromDate</c> and
    /// <c>CalendarEvent.ToDate</c> - calendar event time range), then by <c>CalendarTaskOccurrence.Id</c>
    /// (scheduled calendar tasks) for each calendar event.<br />
    ///
    /// This is an optimized method for fetching task occurrences grouped by calendar events.
    /// It replaces multiple sequential API calls with a single efficient query.<br />
    /// On success, returns a response array of tasks grouped by calendar event;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<CalendarTaskOccurrencesResult>> GetTasksOccurrencesAsync(
        GetTasksOccurrencesRequest request)
    {
        // The same result type is shared with the date-range query. The two differ only by request
        // type and action name.
        var task = this._httpSender.PostAsync<Response<CalendarTaskOccurrencesResult>>(request: request,
               ServiceName,
               ControllerName,
               "getTasksOccurrences");
        task.ConfigureAwait(false);
        return task;
    }


    /// <summary>
    /// Gets scheduled task occurrences during calendar events with an optional date.
    /// </summary>
    /// <param name="request">Get task occurrences request.</param>
    /// <see cref="GetTasksOccurrencesAsync"/>
    /// <returns></returns>
    public Response<CalendarTaskOccurrencesResult> GetTasksOccurrences(GetTasksOccurrencesRequest request)
    {
        // This wraps the call so a failure is logged before it is rethrown to the caller.
        try
        {
            return this._httpSender.Post<Response<CalendarTaskOccurrencesResult>>(request: request,
               ServiceName,
               ControllerName,
               "getTasksOccurrences");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets scheduled calendar tasks occurrences within a specified date range.<br />
    /// </summary>
    /// <param name="request">Get task occurrences for date range request.</param>
    /// <returns>
    /// The response for:
    /// GetTasksOccurrencesForDateRangeRequest handler:<br />
    /// Gets scheduled calendar tasks occurrences within a specified date range.<br />
    /// Retrieves calendar task occurrences that occur within a specified day or date range, given many
    /// <see cref="CalendarTask"/> and <see cref="TaskOccurrence"/> records exist over time.
    /// Calendar event <see cref="CalendarEvent"/> filter is optional, all events are looked into if not specified. <br />
    /// Each calendar event has a date time range FromDate and ToDate. It is compared at day level, meaning the
    /// start date in its time zone (hours (time) and their vlaues do not matter).<br />
    /// From and To dates are employed for calendar tasks the same way, but time of day also has effect,
    /// only time (start) is compared, see <c>CalendarTaskOccurrence.Start</c>. <br />
    /// Only scheduled calendar tasks are looked for, which means only those occurrence
    /// record having a start date.<br />
    /// For the cases when a user from the calendar UI drags and drops a task occurrence to another date,
    /// the input to the query is given as shape <c>[fromIsoDate, toIsoDate)</c> meaning it is in the range from
    /// <c>fromIsoDate</c> inclusive to <c>toIsoDate</c> exclusive; the end-exclusive interval with the most
    /// precision is employed as
    /// <c>[CalendarEvent.FromDate .Date (@ day 00:00 GMT, eod), CalendarEvent.ToDate.Date (@ day 00:00 GMT, eod)]</c>,
    /// which is inclusive; where <c>Start &lt;= 00:00</c> and <c>End &gt;= (Date + 1d) - 1m ~ (Date + 1d) - 60s</c>,
    /// where, e.g., <c>2025-05-11 GMT</c> is the end (eod) of the date, and querying all occurrences including the whole day;
    /// that is, the <c>toIsoDate</c> end time is made the end of date rather than start of the date.<br />
    /// This way we avoid including occurrences of the next day that start exactly at midnight.<br />
    /// Note that a date may be given "from any timezone", e.g., <c>2025-05-11T16:00:00-07:00 == 2025-05-11T23:00 GMT</c>
    /// i.e. the above means the date query is of shape <c>[2025-05-11 GMT, 2025-05-12 GMT)</c> and as above.<br />
    /// On success, returns calendar task occurrences grouped by calendar event,
    /// otherwise a response error result.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<CalendarTaskOccurrencesResult>> GetTasksOccurrencesForDateRangeAsync(
        GetTasksOccurrencesForDateRangeRequest request)
    {
        // The action string must stay distinct from "getTasksOccurrences". The two share the
        // result type, so a typo between them would not be caught at compile time.
        var task = this._httpSender.PostAsync<Response<CalendarTaskOccurrencesResult>>(request: request,
               ServiceName,
               ControllerName,
               "getTasksOccurrencesForDateRange");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Gets task occurrences within a specified date range.<br />
    /// </summary>
    /// <param name="request">Get task occurrences for date range request.</param>
    /// <see cref="GetTasksOccurrencesForDateRangeAsync"/>
    /// <returns></returns>
    public Response<CalendarTaskOccurrencesResult> GetTasksOccurrencesForDateRange(GetTasksOccurrencesForDateRangeRequest request)
    {
        // The blocking date-range query logs failures and rethrows like every other blocking
        // method here.
        try
        {
            return this._httpSender.Post<Response<CalendarTaskOccurrencesResult>>(request: request,
               ServiceName,
               ControllerName,
               "getTasksOccurrencesForDateRange");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Gets tasks occurrences packet.
    /// </summary>
    /// <param name="request">Get task occurrences packet request.</param>
    /// <returns>
    /// The response for:
    /// GetTasksOccurrencesPacketRequest handler:<br />
    /// Gets calendar events (all or specified by IDs) within the given date range, along with
    /// associated calendar task occurrences (optional), whether scheduled or not scheduled.<br />
    /// Calendar event data packet result, containing Calendar event <see cref="CalendarEvent"/>, scheduled and not scheduled
    /// calendar tasks occurrences data (<see cref="TaskOccurrence"/>) for the given date range
    /// (calendar event time range is considered and the task occurrences fall into given date range)
    /// are returned as packet entries. So it is a collection of calendar event
    /// aggregates.<br />
    /// If calendar event IDs list is empty (null), calendar event data is ignored and all
    /// available task occurrences within the provided date range are returned anyway
    /// (if a date is given).<br />
    /// If all of task occurrence date, calendar event ID, start date are not given, all task occurrences in the database
    /// with all calendar events (if IDs are not provided), with assignee data (which always exists) are returned.
    /// Calendar event time ranges are not compared as the task occurrences DBO is not loaded with Include.
    /// But, if task occurrence range is given, then calendar event time range is also considered.
    /// Calendar event time range is subset of task occurrence time range, but includes other time range too,
    /// full time range is tried (based on start date given this is calculated): from task occurrence.Start
    /// as a start, then up until returned the end of the calendar event today, the end of the calendar event is in the future,
    /// more than 50 events would be returned - use not events for pagination; otherwise (end of calendar event is in the past)
    /// the start and end of the given task occurrence.Start day. Shortly; CalendarEvent constructor on server says:
    /// Lets expand time range over past - by making it start earlier if possible - so
    /// that calendar maps more scheduled tasks. In general calendar is not context aware
    /// of the check out timespan so it _may_ need to contain most recent task as well.<br />
    /// Return all if all not scheduled tasks occurrences (dates ignored in this case).
    /// Serializes response to SQSPacket for efficient transfer with support for filtering by specific calendar events.<br />
    /// On success, returns a response with Calendar and all task occurrences packet result data;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// see general pattern.
    /// </returns>
    public System.Threading.Tasks.Task<Response<CalendarTaskOccurrencesPacket>> GetTasksOccurrencesPacketAsync(
        GetTasksOccurrencesPacketRequest request)
    {
        // The packet result is a separate type from the grouped result, so the action name and the
        // type argument must be changed together.
        var task = this._httpSender.PostAsync<Response<CalendarTaskOccurrencesPacket>>(request: request,
               ServiceName,
               ControllerName,
               "getTasksOccurrencesPacket");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Gets tasks occurrences packet.
    /// </summary>
    /// <param name="request">Get task occurrences packet request.</param>
    /// <see cref="GetTasksOccurrencesPacketAsync"/>
    /// <returns></returns>
    public Response<CalendarTaskOccurrencesPacket> GetTasksOccurrencesPacket(GetTasksOccurrencesPacketRequest request)
    {
        // Any exception from the packet call is logged in full and then rethrown unchanged.
        try
        {
            return this._httpSender.Post<Response<CalendarTaskOccurrencesPacket>>(request: request,
               ServiceName,
               ControllerName,
               "getTasksOccurrencesPacket");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Removes an assignee from a task occurrence.
    /// </summary>
    /// <param name="command">Remove assignee from a task occurrence command.</param>
    /// <returns>
    /// RemoveAssigneeFromTaskOccurrenceCommand handler:<br />
    /// Removes assignee (identity user id) from <see cref="TaskOccurrence"/> record assignee list
    /// and ensures it is saved to database.<br />
    /// * If assignee was not set on <see cref="TaskOccurrence"/> record,<br />
    /// no changes are saved to Db and response returns task reference data.<br />
    /// * If assignee was given but does not exist in assignee list, nothing happens.<br />
    /// * If last assignee is removed, then occurrence becomes public - a default delegation is used
    /// (the CurrentUserIsOwner flag is false to indicate anotherone).<br />
    /// * Does not remove delegation references.<br />
    /// Send domain entity changed event to notify that task occurrence assigness have changed.
    ///
    /// On success, returns a response with task occurrence reference data, otherwise a response error message.<br />
    /// Errors:<br />
    /// * ErrorCode=<c>TaskNotFound</c>, the <c>TaskOccurrence.TaskId</c> not found.<br />
    /// * ErrorCode=<c>TaskOccurrenceNotFound</c>, the <c>TaskOccurrence.Id</c> not found.<br />
    /// * ErrorCode=<c>NoAssigneeFound</c>, the given identity user id not found.
    /// E.g. <c>ErrorIds=["007E8400-E29B-41D4-A716-ABCDEFABCDEF"]</c>.<br />
    /// </returns>
    public System.Threading.Tasks.Task<Response<TaskOccurrenceReference>> RemoveAssigneeFromTaskOccurrenceAsync(
        RemoveAssigneeFromTaskOccurrenceCommand command)
    {
        // Removing an assignee that is not present is not an exception. Only sender failures take
        // the exceptional path.
        var task = this._httpSender.PostAsync<Response<TaskOccurrenceReference>>(
                                                                                 command, ServiceName, ControllerName, "removeAssigneeFromTaskOccurrence");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Removes an assignee from a task occurrence.
    /// </summary>
    /// <param name="command">Remove assignee from a task occurrence command.</param>
    /// <see cref="RemoveAssigneeFromTaskOccurrenceAsync"/>
    /// <returns></returns>
    public Response<TaskOccurrenceReference> RemoveAssigneeFromTaskOccurrence(RemoveAssigneeFromTaskOccurrenceCommand command)
    {
        // This logs and rethrows the same way as the other blocking methods.
        try
        {
            return this._httpSender.Post<Response<TaskOccurrenceReference>>(
                                                                                  command, ServiceName, ControllerName, "removeAssigneeFromTaskOccurrence");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Updates a task occurrence.
    /// </summary>
    /// <param name="command">Update task occurrence command.</param>
    /// <returns>
    /// The response for:
    /// UpdateTaskOccurrenceCommand handler:<br />
    /// Modifies an existing task occurrence from <see cref="TaskOccurrence"/> record
    /// with new start, duration, description, owner, and assignee data.<br />
    /// Additionally, triggers discovery and creation of any missing delegation references
    /// for unique assignees in the occurrence.<br />
    /// On success, returns a response with task occurrence reference data;
    /// otherwise a response error message.<br />
    /// Errors:<br />
    /// * ErrorCode=<c>TaskNotFound</c>, underlying task with <c>TaskOccurrence.TaskId</c> does not exist.<br />
    /// * ErrorCode=<c>TaskOccurrenceNotFound</c>, the <c>TaskOccurrence.TaskId</c> not found.<br />
    /// * ErrorCode=<c>UserDetailsNotFound</c>, the owner specified in
    /// <c>TaskOccurrenceChangeRequest.TaskOccurrenceId</c> does not exist.<br />
    /// * ErrorCode=<c>IdentityUserNotFound</c>,
    /// and in case of returned ErrorIds= (user id).
    /// the new or current value of owner of the task occurrence can not be found (exists) any more in the Identity;
    /// in Identity found <c>NotSystemUsers</c> - users that are not marked as System Users,
    /// they can not participate as task occurrence owners.<br />
    /// </returns>
    public System.Threading.Tasks.Task<Response<TaskOccurrenceReference>> UpdateTaskOccurrenceAsync(
        UpdateTaskOccurrenceCommand command)
    {
        // This posts to this class's own controller. The same action name on the other occurrence
        // client targets a different route.
        var task = this._httpSender.PostAsync<Response<TaskOccurrenceReference>>(
                                                                                 command, ServiceName, ControllerName, "updateTaskOccurrence");
        task.ConfigureAwait(false);
        return task;
    }

    /// <summary>
    /// Updates task occurrence.
    /// </summary>
    /// <param name="command">Update task occurrence command.</param>
    /// <see cref="UpdateTaskOccurrenceAsync"/>
    /// <returns></returns>
    public Response<TaskOccurrenceReference> UpdateTaskOccurrence(UpdateTaskOccurrenceCommand command)
    {
        // The blocking update logs the failure and rethrows it with the original trace.
        try
        {
            return this._httpSender.Post<Response<TaskOccurrenceReference>>(
                                                                                  command, ServiceName, ControllerName, "updateTaskOccurrence");
        }
        catch (System.Exception e)
        {
            this._log.Warn(e.ToString());
            throw;
        }
    }

}
