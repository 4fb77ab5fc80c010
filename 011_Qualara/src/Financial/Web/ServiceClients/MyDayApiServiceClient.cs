/*
 * Sends MyDay commands and requests to the remote financial service over HTTP, with one async and
 * one blocking method per operation, mirroring the number-series client. Each method posts its
 * argument through the base's IHttpSender under the "financial" area and the "myDay" controller,
 * with an action string unique to the operation. The async versions return the sender's task
 * unawaited and log nothing. The blocking versions log failures as warnings and rethrow them. The
 * class declares no state of its own.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// A single object serves both the async and the sync MyDay interfaces, so either one can be
/// injected and both reach the same instance.
/// </summary>
internal class MyDayApiServiceClient : WebClient<IMyDayApiServiceAsyncClient>, IMyDayApiServiceAsyncClient, IMyDayApiServiceClient
{
    /// <summary>
    /// Forwards configuration, logger and sender to the base, which supplies the _log and
    /// _httpSender members used below.
    /// </summary>
    public MyDayApiServiceClient(WebClientConfiguration config, ILog<MyDayApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Exposes this object through the base's Service property, so async calls made through it land
    /// on the methods defined below.
    /// </summary>
    public override IMyDayApiServiceAsyncClient Service => this;

    public Task<Response<Unit>> ApproveMyDayApprovalRequestAsync(ApproveMyDayApprovalRequestCommand command)
    {
        // The three route strings here must match those in the blocking twin below. Both pass
        // "financial", "myDay", "approveMyDayApprovalRequest".
        var sendAsyncTask = _httpSender.PostAsync<Response<Unit>>
        (
            command,
            "financial",
            "myDay",
            "approveMyDayApprovalRequest"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    /// <summary>
    /// Blocks until the response is deserialized. Any exception from Post is logged and then
    /// rethrown to the caller.
    /// </summary>
    public Response<Unit> ApproveMyDayApprovalRequest(ApproveMyDayApprovalRequestCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>
            (
                command,
                "financial",
                "myDay",
                "approveMyDayApprovalRequest"
            );
        }
        catch (Exception ex)
        {
            // Exception.ToString captures the message, the stack trace and any inner exceptions in
            // a single warning entry.
            _log.Warn(ex.ToString());
            // A bare throw preserves the original stack trace and exception type, so callers can
            // still catch specific exception types.
            throw;
        }
    }

    public Task<Response<Unit>> ApproveMyDayAsync(ApproveMyDayCommand command)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<Unit>>
        (
            command,
            "financial",
            "myDay",
            "approveMyDay"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<Unit> ApproveMyDay(ApproveMyDayCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>
            (
                command,
                "financial",
                "myDay",
                "approveMyDay"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Returns a WorklogsCreationResult payload rather than Unit, so the response carries data
    /// about the worklogs the server created.
    /// </summary>
    public Task<Response<WorklogsCreationResult>> CreateTaskWorklogsForPeriodAsync(CreateTaskWorklogsForPeriodCommand command)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<WorklogsCreationResult>>
        (
            command,
            "financial",
            "myDay",
            "createTaskWorklogsForPeriod"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<WorklogsCreationResult> CreateTaskWorklogsForPeriod(CreateTaskWorklogsForPeriodCommand command)
    {
        try
        {
            return _httpSender.Post<Response<WorklogsCreationResult>>
            (
                command,
                "financial",
                "myDay",
                "createTaskWorklogsForPeriod"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// A delete is still sent as POST with the command as the body; this client has no other HTTP
    /// verb.
    /// </summary>
    public Task<Response<Unit>> DeleteMyDayApprovalRequestAsync(DeleteMyDayApprovalRequestCommand command)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<Unit>>
        (
            command,
            "financial",
            "myDay",
            "deleteMyDayApprovalRequest"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<Unit> DeleteMyDayApprovalRequest(DeleteMyDayApprovalRequestCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>
            (
                command,
                "financial",
                "myDay",
                "deleteMyDayApprovalRequest"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Uses the same result type as CreateTaskWorklogsForPeriod, so callers can handle both
    /// responses with one code path.
    /// </summary>
    public Task<Response<WorklogsCreationResult>> FillMissingTaskWorklogsForPeriodAsync(FillMissingTaskWorklogsForPeriodCommand command)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<WorklogsCreationResult>>
        (
            command,
            "financial",
            "myDay",
            "fillMissingTaskWorklogsForPeriod"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<WorklogsCreationResult> FillMissingTaskWorklogsForPeriod(FillMissingTaskWorklogsForPeriodCommand command)
    {
        try
        {
            return _httpSender.Post<Response<WorklogsCreationResult>>
            (
                command,
                "financial",
                "myDay",
                "fillMissingTaskWorklogsForPeriod"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The result is wrapped twice, once in Response and once in GetResult, so callers unwrap both
    /// layers to reach the MyDayApprovalRequest.
    /// </summary>
    public Task<Response<GetResult<MyDayApprovalRequest>>> GetLastMyDayApprovalRequestAsync(GetLastMyDayApprovalRequestRequest request)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<GetResult<MyDayApprovalRequest>>>
        (
            request,
            "financial",
            "myDay",
            "getLastMyDayApprovalRequest"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<GetResult<MyDayApprovalRequest>> GetLastMyDayApprovalRequest(GetLastMyDayApprovalRequestRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<MyDayApprovalRequest>>>
            (
                request,
                "financial",
                "myDay",
                "getLastMyDayApprovalRequest"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Each call posts a fresh request; the summary is not cached on the client.
    /// </summary>
    public Task<Response<MyDaySummary>> GetMyDaySummaryAsync(GetMyDaySummaryRequest request)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<MyDaySummary>>
        (
            request,
            "financial",
            "myDay",
            "getMyDaySummary"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<MyDaySummary> GetMyDaySummary(GetMyDaySummaryRequest request)
    {
        try
        {
            return _httpSender.Post<Response<MyDaySummary>>
            (
                request,
                "financial",
                "myDay",
                "getMyDaySummary"
            );
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// This command returns a RequestMyDayApprovalResult payload, unlike the approve and delete
    /// commands, which return Unit.
    /// </summary>
    public Task<Response<RequestMyDayApprovalResult>> RequestMyDayApprovalAsync(RequestMyDayApprovalCommand command)
    {
        var sendAsyncTask = _httpSender.PostAsync<Response<RequestMyDayApprovalResult>>
        (
            command,
            "financial",
            "myDay",
            "requestMyDayApproval"
        );
        sendAsyncTask.ConfigureAwait(false);

        return sendAsyncTask;
    }

    public Response<RequestMyDayApprovalResult> RequestMyDayApproval(RequestMyDayApprovalCommand command)
    {
        try
        {
            return _httpSender.Post<Response<RequestMyDayApprovalResult>>
            (
                command,
                "financial",
                "myDay",
                "requestMyDayApproval"
            );
        }
        catch (Exception ex)
        {
            // The last blocking method follows the same log-and-rethrow rule as the others, so a
            // failure here is logged once and then surfaces to the caller.
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
