/*
 * Wraps the time-tracker operations of the remote financial service. These check and complete
 * pending tracking, create, start, stop, update and delete trackers, and read single trackers,
 * lists, pages and an overview. Each operation is a pair of methods that post the same request or
 * command to the sender under "financial", "timeTracker" and an operation name: one returns the
 * sender's task, the other blocks until the response arrives. Only the blocking method of each
 * pair catches exceptions, logging the full exception at warning level and then rethrowing it
 * unchanged. Nothing is cached or shared between calls in this class, so it puts no order on how
 * callers invoke these methods.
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

/// <summary>
/// Serves both the async and the blocking interface from one object; the base class is
/// parameterised on the async interface, which the Service property below satisfies.
/// </summary>
internal class TimeTrackerApiServiceClient : global::Qualara.Core.Contract.WebClient.WebClient<ITimeTrackerApiServiceAsyncClient>, ITimeTrackerApiServiceAsyncClient, ITimeTrackerApiServiceClient
{
    public TimeTrackerApiServiceClient(
        global::Qualara.Core.Contract.WebClient.WebClientConfiguration config,
        global::Qualara.Core.Contract.Logging.ILog<TimeTrackerApiServiceClient> log,
        global::Qualara.Core.Contract.WebClient.IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Hands back this instance itself, so the base class's Service and these methods use the same
    /// sender and logger.
    /// </summary>
    public override ITimeTrackerApiServiceAsyncClient Service => this;

    /// <summary>
    /// The task is returned without awaiting it here, so any exception that PostAsync throws before
    /// returning a task escapes this call directly and does not travel through the task.
    /// </summary>
    public Task<Response<CheckingPendingTimeTrackingForTasksResult>> CheckPendingTimeTrackingForTasksAsync(CheckPendingTimeTrackingForTasksRequest request)
    {
        var result = _httpSender.PostAsync<Response<CheckingPendingTimeTrackingForTasksResult>>(request, "financial", "timeTracker", "checkPendingTimeTrackingForTasks");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<CheckingPendingTimeTrackingForTasksResult> CheckPendingTimeTrackingForTasks(CheckPendingTimeTrackingForTasksRequest request)
    {
        try
        {
            // The blocking form waits for the reply on the caller's thread, and whatever the
            // sender throws is caught below.
            return _httpSender.Post<Response<CheckingPendingTimeTrackingForTasksResult>>(request, "financial", "timeTracker", "checkPendingTimeTrackingForTasks");
        }
        catch (Exception e)
        {
            // Exception.ToString includes the type, message, inner exceptions and stack trace, so
            // the warning holds the whole failure; the bare throw keeps the original stack for the
            // caller.
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Completes trackers in bulk for a sales order, so the response holds a read-only list of
    /// CompleteTimeTrackerResult entries, not the single result that CompleteTimeTracker returns.
    /// </summary>
    public Task<Response<IReadOnlyList<CompleteTimeTrackerResult>>> CompletePendingTimeTrackersForSalesOrderAsync(CompletePendingTimeTrackersForSalesOrderCommand command)
    {
        var result = _httpSender.PostAsync<Response<IReadOnlyList<CompleteTimeTrackerResult>>>(command, "financial", "timeTracker", "completePendingTimeTrackersForSalesOrder");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// The bulk call either returns the whole list or throws one exception for the batch; callers
    /// get no partial list from this method.
    /// </summary>
    public Response<IReadOnlyList<CompleteTimeTrackerResult>> CompletePendingTimeTrackersForSalesOrder(CompletePendingTimeTrackersForSalesOrderCommand command)
    {
        try
        {
            return _httpSender.Post<Response<IReadOnlyList<CompleteTimeTrackerResult>>>(command, "financial", "timeTracker", "completePendingTimeTrackersForSalesOrder");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<CompleteTimeTrackerResult>> CompleteTimeTrackerAsync(CompleteTimeTrackerCommand command)
    {
        var result = _httpSender.PostAsync<Response<CompleteTimeTrackerResult>>(command, "financial", "timeTracker", "completeTimeTracker");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<CompleteTimeTrackerResult> CompleteTimeTracker(CompleteTimeTrackerCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CompleteTimeTrackerResult>>(command, "financial", "timeTracker", "completeTimeTracker");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Create returns a CreateResult and delete returns a DeleteResultCode, while update further
    /// down returns Unit; callers read the outcome from these types inside Response.
    /// </summary>
    public Task<Response<CreateResult>> CreateTimeTrackerAsync(CreateTimeTrackerCommand command)
    {
        var result = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "timeTracker", "createTimeTracker");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<CreateResult> CreateTimeTracker(CreateTimeTrackerCommand command)
    {
        try
        {
            return _httpSender.Post<Response<CreateResult>>(command, "financial", "timeTracker", "createTimeTracker");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<DeleteResultCode>> DeleteTimeTrackerAsync(DeleteTimeTrackerCommand command)
    {
        var result = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "financial", "timeTracker", "deleteTimeTracker");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<DeleteResultCode> DeleteTimeTracker(DeleteTimeTrackerCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteResultCode>>(command, "financial", "timeTracker", "deleteTimeTracker");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// This method and the per-user variant below share the response type GetListResult of
    /// PendingTimeTracker and differ only in request type and operation name.
    /// </summary>
    public Task<Response<GetListResult<PendingTimeTracker>>> GetPendingTimeTrackersAsync(GetPendingTimeTrackersRequest request)
    {
        var result = _httpSender.PostAsync<Response<GetListResult<PendingTimeTracker>>>(request, "financial", "timeTracker", "getPendingTimeTrackers");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<GetListResult<PendingTimeTracker>> GetPendingTimeTrackers(GetPendingTimeTrackersRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetListResult<PendingTimeTracker>>>(request, "financial", "timeTracker", "getPendingTimeTrackers");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<GetListResult<PendingTimeTracker>>> GetPendingTimeTrackersForUserAsync(GetPendingTimeTrackersForUserRequest request)
    {
        var result = _httpSender.PostAsync<Response<GetListResult<PendingTimeTracker>>>(request, "financial", "timeTracker", "getPendingTimeTrackersForUser");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<GetListResult<PendingTimeTracker>> GetPendingTimeTrackersForUser(GetPendingTimeTrackersForUserRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetListResult<PendingTimeTracker>>>(request, "financial", "timeTracker", "getPendingTimeTrackersForUser");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Lists use GetListResult, a single tracker uses GetResult, and paging uses its own
    /// TimeTrackerPagedResult, so each read has its own envelope inside Response.
    /// </summary>
    public Task<Response<GetListResult<TimeTracker>>> GetSalesOrderTimeTrackersAsync(GetSalesOrderTimeTrackersRequest request)
    {
        var result = _httpSender.PostAsync<Response<GetListResult<TimeTracker>>>(request, "financial", "timeTracker", "getSalesOrderTimeTrackers");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<GetListResult<TimeTracker>> GetSalesOrderTimeTrackers(GetSalesOrderTimeTrackersRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetListResult<TimeTracker>>>(request, "financial", "timeTracker", "getSalesOrderTimeTrackers");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<GetResult<TimeTracker>>> GetTimeTrackerAsync(GetTimeTrackerRequest request)
    {
        var result = _httpSender.PostAsync<Response<GetResult<TimeTracker>>>(request, "financial", "timeTracker", "getTimeTracker");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// The blocking call holds the calling thread for the whole round trip, while the async method
    /// above returns as soon as the sender hands back its task.
    /// </summary>
    public Response<GetResult<TimeTracker>> GetTimeTracker(GetTimeTrackerRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<TimeTracker>>>(request, "financial", "timeTracker", "getTimeTracker");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<TimeTrackerPagedResult>> GetTimeTrackerPageAsync(GetTimeTrackerPageRequest request)
    {
        var result = _httpSender.PostAsync<Response<TimeTrackerPagedResult>>(request, "financial", "timeTracker", "getTimeTrackerPage");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<TimeTrackerPagedResult> GetTimeTrackerPage(GetTimeTrackerPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<TimeTrackerPagedResult>>(request, "financial", "timeTracker", "getTimeTrackerPage");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<TimeTrackingOverview>> GetTimeTrackingOverviewAsync(GetTimeTrackingOverviewRequest request)
    {
        var result = _httpSender.PostAsync<Response<TimeTrackingOverview>>(request, "financial", "timeTracker", "getTimeTrackingOverview");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<TimeTrackingOverview> GetTimeTrackingOverview(GetTimeTrackingOverviewRequest request)
    {
        try
        {
            return _httpSender.Post<Response<TimeTrackingOverview>>(request, "financial", "timeTracker", "getTimeTrackingOverview");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Start and stop each return their own result type and are separate calls; nothing in this
    /// class checks that a tracker was started before it is stopped.
    /// </summary>
    public Task<Response<StartTimeTrackerResult>> StartTimeTrackerAsync(StartTimeTrackerCommand command)
    {
        var result = _httpSender.PostAsync<Response<StartTimeTrackerResult>>(command, "financial", "timeTracker", "startTimeTracker");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<StartTimeTrackerResult> StartTimeTracker(StartTimeTrackerCommand command)
    {
        try
        {
            return _httpSender.Post<Response<StartTimeTrackerResult>>(command, "financial", "timeTracker", "startTimeTracker");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<StopTimeTrackerResult>> StopTimeTrackerAsync(StopTimeTrackerCommand command)
    {
        var result = _httpSender.PostAsync<Response<StopTimeTrackerResult>>(command, "financial", "timeTracker", "stopTimeTracker");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<StopTimeTrackerResult> StopTimeTracker(StopTimeTrackerCommand command)
    {
        try
        {
            return _httpSender.Post<Response<StopTimeTrackerResult>>(command, "financial", "timeTracker", "stopTimeTracker");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Update is the only write in this file whose response carries Unit, so the caller gets no
    /// payload beyond the Response wrapper.
    /// </summary>
    public Task<Response<Unit>> UpdateTimeTrackerAsync(UpdateTimeTrackerCommand command)
    {
        var result = _httpSender.PostAsync<Response<Unit>>(command, "financial", "timeTracker", "updateTimeTracker");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<Unit> UpdateTimeTracker(UpdateTimeTrackerCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "timeTracker", "updateTimeTracker");
        }
        catch (Exception e)
        {
            // Same log-and-rethrow as every blocking method here; without the catch, failures
            // would go unlogged, but callers would receive the same exception.
            _log.Warn(e.ToString());
            throw;
        }
    }
}
