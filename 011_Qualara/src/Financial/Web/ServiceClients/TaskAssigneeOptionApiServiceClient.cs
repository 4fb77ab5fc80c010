/*
 * Exposes the task-assignee operations of the remote financial service as thin wrappers, each
 * making one POST through the inherited HTTP sender. The operations fetch one user's option, list
 * options, read weekly and per-date work schedules, and update options. Each operation appears
 * twice: a task-returning method that hands back the sender's task directly, and a blocking method
 * that wraps the same call in a warning log and rethrow. The two methods of a pair share the
 * request type, the response type and the last route string, which is the only string that changes
 * between operations. No state is kept here beyond what the base WebClient holds, and the
 * constructor only forwards its dependencies.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Financial.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

internal class TaskAssigneeOptionApiServiceClient : global::Qualara.Core.Contract.WebClient.WebClient<ITaskAssigneeOptionApiServiceAsyncClient>, ITaskAssigneeOptionApiServiceAsyncClient, ITaskAssigneeOptionApiServiceClient
{
    /// <summary>
    /// Passes the configuration, the logger typed to this class and the sender to the base class;
    /// the methods here use these as the inherited _log and _httpSender.
    /// </summary>
    public TaskAssigneeOptionApiServiceClient(
        global::Qualara.Core.Contract.WebClient.WebClientConfiguration config,
        global::Qualara.Core.Contract.Logging.ILog<TaskAssigneeOptionApiServiceClient> log,
        global::Qualara.Core.Contract.WebClient.IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    public override ITaskAssigneeOptionApiServiceAsyncClient Service => this;

    /// <summary>
    /// Reads use POST just like writes; the request object goes to the sender whole, and the typed
    /// Response comes back as the task's result.
    /// </summary>
    public Task<Response<GetResult<TaskAssigneeOption>>> GetTaskAssigneeOptionForUserAsync(GetTaskAssigneeOptionForUserRequest request)
    {
        var result = _httpSender.PostAsync<Response<GetResult<TaskAssigneeOption>>>(request, "financial", "taskAssigneeOption", "getTaskAssigneeOptionForUser");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<GetResult<TaskAssigneeOption>> GetTaskAssigneeOptionForUser(GetTaskAssigneeOptionForUserRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<TaskAssigneeOption>>>(request, "financial", "taskAssigneeOption", "getTaskAssigneeOptionForUser");
        }
        catch (Exception e)
        {
            // Only the blocking methods log; an exception from an async call reaches the awaiting
            // caller without a warning entry.
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<IList<TaskAssigneeOption>>> GetTaskAssigneeOptionsAsync(GetTaskAssigneeOptionsRequest request)
    {
        var result = _httpSender.PostAsync<Response<IList<TaskAssigneeOption>>>(request, "financial", "taskAssigneeOption", "getTaskAssigneeOptions");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<IList<TaskAssigneeOption>> GetTaskAssigneeOptions(GetTaskAssigneeOptionsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<TaskAssigneeOption>>>(request, "financial", "taskAssigneeOption", "getTaskAssigneeOptions");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<IList<WorkSchedulePerDay>>> GetTaskAssigneeWeeklyWorkScheduleAsync(GetTaskAssigneeWeeklyWorkScheduleRequest request)
    {
        var result = _httpSender.PostAsync<Response<IList<WorkSchedulePerDay>>>(request, "financial", "taskAssigneeOption", "getTaskAssigneeWeeklyWorkSchedule");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<IList<WorkSchedulePerDay>> GetTaskAssigneeWeeklyWorkSchedule(GetTaskAssigneeWeeklyWorkScheduleRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<WorkSchedulePerDay>>>(request, "financial", "taskAssigneeOption", "getTaskAssigneeWeeklyWorkSchedule");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Differs from the weekly call above only in request type, element type and operation name;
    /// the sender gets the same area and group strings.
    /// </summary>
    public Task<Response<IList<AssigneeDateWorkSchedule>>> GetTaskAssigneeWorkScheduleAsync(GetTaskAssigneeWorkScheduleRequest request)
    {
        var result = _httpSender.PostAsync<Response<IList<AssigneeDateWorkSchedule>>>(request, "financial", "taskAssigneeOption", "getTaskAssigneeWorkSchedule");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<IList<AssigneeDateWorkSchedule>> GetTaskAssigneeWorkSchedule(GetTaskAssigneeWorkScheduleRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<AssigneeDateWorkSchedule>>>(request, "financial", "taskAssigneeOption", "getTaskAssigneeWorkSchedule");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Returns Response of Unit, so the caller gets the wrapper but no payload.
    /// </summary>
    public Task<Response<Unit>> UpdateTaskAssigneeOptionsAsync(UpdateTaskAssigneeOptionsCommand command)
    {
        var result = _httpSender.PostAsync<Response<Unit>>(command, "financial", "taskAssigneeOption", "updateTaskAssigneeOptions");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<Unit> UpdateTaskAssigneeOptions(UpdateTaskAssigneeOptionsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "taskAssigneeOption", "updateTaskAssigneeOptions");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
