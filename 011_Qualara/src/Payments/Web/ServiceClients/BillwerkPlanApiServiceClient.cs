/*
 * Exposes the remote payments operations on billwerk plans as typed POST calls: create,
 * delete-if-empty, lookup by unique id, fetch from billwerk and update. Each operation comes as an
 * async method that returns the sender's task unawaited and a sync method that wraps the same
 * post. Both forms pass "payments", "billwerkPlan" and the operation name to the inherited
 * _httpSender. Only the sync forms catch failures: they log the exception text as a warning and
 * rethrow it unchanged. The generic argument on each call decides which result wrapper the reply
 * becomes.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Payments.Web.ServiceClients;

internal class BillwerkPlanApiServiceClient
    : WebClient<IBillwerkPlanApiServiceAsyncClient>, IBillwerkPlanApiServiceAsyncClient, IBillwerkPlanApiServiceClient
{
    /// <summary>
    /// Passes config, log and sender straight to the WebClient base, which stores them; the class
    /// adds no fields.
    /// </summary>
    public BillwerkPlanApiServiceClient(WebClientConfiguration config,
        ILog<BillwerkPlanApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Makes the base class's Service property hand back this object, so async calls made through
    /// it run the methods defined here.
    /// </summary>
    public override IBillwerkPlanApiServiceAsyncClient Service => this;
    /// <summary>
    /// The task is returned as soon as PostAsync hands it over. An exception inside that task is
    /// not logged here; it reaches the caller when the task is awaited.
    /// </summary>
    public Task<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>> CreateBillwerkPlanAsync(CreateBillwerkPlanCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>>(
            command, "payments", "billwerkPlan", "createBillwerkPlan");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<Qualara.Core.Contract.Api.Response.Result.CreateResult> CreateBillwerkPlan(CreateBillwerkPlanCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>>(
                command, "payments", "billwerkPlan", "createBillwerkPlan");
        }
        catch (Exception ex)
        {
            // Logs before rethrowing, so a failed sync call leaves a warning even if the caller
            // swallows the exception. The bare throw keeps the original stack trace.
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Reads the reply as a DeleteBillwerkPlansIfEmptyResult rather than a plain Unit. This lets
    /// the operation report an outcome to the caller instead of only success or failure.
    /// </summary>
    public Task<Response<DeleteBillwerkPlansIfEmptyResult>> DeleteBillwerkPlansIfEmptyAsync(DeleteBillwerkPlansIfEmptyCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<DeleteBillwerkPlansIfEmptyResult>>(
            command, "payments", "billwerkPlan", "deleteBillwerkPlansIfEmpty");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<DeleteBillwerkPlansIfEmptyResult> DeleteBillwerkPlansIfEmpty(DeleteBillwerkPlansIfEmptyCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteBillwerkPlansIfEmptyResult>>(
                command, "payments", "billwerkPlan", "deleteBillwerkPlansIfEmpty");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Looks up by unique id through the "getBillwerkPlanByUniqueId" operation and reads the reply
    /// as GetResult&lt;BillwerkPlan&gt;. GetBillwerkPlanFromBillwerk below calls a different
    /// operation and yields BillwerkPlanInfo instead, so the two lookups are not interchangeable.
    /// </summary>
    public Task<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkPlan>>> GetBillwerkPlanByUniqueIdAsync(GetBillwerkPlanByUniqueIdRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkPlan>>>(
            request, "payments", "billwerkPlan", "getBillwerkPlanByUniqueId");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkPlan>> GetBillwerkPlanByUniqueId(GetBillwerkPlanByUniqueIdRequest request)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkPlan>>>(
                request, "payments", "billwerkPlan", "getBillwerkPlanByUniqueId");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Uses the "getBillwerkPlanFromBillwerk" operation, whose reply is wrapped as
    /// GetResult&lt;BillwerkPlanInfo&gt; and not as the BillwerkPlan type returned by the unique-id
    /// lookup.
    /// </summary>
    public Task<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkPlanInfo>>> GetBillwerkPlanFromBillwerkAsync(GetBillwerkPlanFromBillwerkRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkPlanInfo>>>(
            request, "payments", "billwerkPlan", "getBillwerkPlanFromBillwerk");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkPlanInfo>> GetBillwerkPlanFromBillwerk(GetBillwerkPlanFromBillwerkRequest request)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkPlanInfo>>>(
                request, "payments", "billwerkPlan", "getBillwerkPlanFromBillwerk");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Update returns a Response around Unit, so callers learn only whether the call went through,
    /// through the Response envelope or an exception.
    /// </summary>
    public Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> UpdateBillwerkPlanAsync(UpdateBillwerkPlanCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(
            command, "payments", "billwerkPlan", "updateBillwerkPlan");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<Qualara.Core.Contract.Api.Response.Result.Unit> UpdateBillwerkPlan(UpdateBillwerkPlanCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(
                command, "payments", "billwerkPlan", "updateBillwerkPlan");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
