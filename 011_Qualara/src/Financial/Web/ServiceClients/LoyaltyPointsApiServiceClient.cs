/*
 * Exposes the loyalty-points operations of the financial service as pairs of calls, one handing
 * back the sender's task and one blocking. Each posts its request or command, with "financial",
 * "loyaltyPoints" and the operation name, to the IHttpSender that the constructor passes to the
 * WebClient base. The class declares no fields, so calls need no set order. Only the blocking
 * forms catch exceptions, logging them as warnings and rethrowing them; the task forms leave
 * failures to whoever awaits them.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Implements both the async and the sync client interfaces on one object, so one instance serves
/// either style of caller.
/// </summary>
internal class LoyaltyPointsApiServiceClient : WebClient<ILoyaltyPointsApiServiceAsyncClient>, ILoyaltyPointsApiServiceAsyncClient, ILoyaltyPointsApiServiceClient
{
    public LoyaltyPointsApiServiceClient(WebClientConfiguration config, ILog<LoyaltyPointsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returning this lets the WebClient base reach these async methods through its Service
    /// property without a separate object.
    /// </summary>
    public override ILoyaltyPointsApiServiceAsyncClient Service => this;

    /// <summary>
    /// The task comes straight from the sender and is not awaited here, so the response, and any
    /// failure raised inside the task, reach the caller through it.
    /// </summary>
    public Task<Response<DiscardSpendLoyaltyPointsResultKind>> DiscardSpendLoyaltyPointsAsync(DiscardSpendLoyaltyPointsCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<DiscardSpendLoyaltyPointsResultKind>>(command, "financial", "loyaltyPoints", "discardSpendLoyaltyPoints");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    /// <summary>
    /// Blocking twin of the method above, with the same payload and operation name.
    /// </summary>
    public Response<DiscardSpendLoyaltyPointsResultKind> DiscardSpendLoyaltyPoints(DiscardSpendLoyaltyPointsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DiscardSpendLoyaltyPointsResultKind>>(command, "financial", "loyaltyPoints", "discardSpendLoyaltyPoints");
        }
        catch (Exception ex)
        {
            // ex.ToString() records the exception type, message, inner exceptions and stack trace;
            // the bare throw that follows keeps that stack trace for the caller.
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Returns Response&lt;Unit&gt;, so the caller reads the wrapper itself rather than a typed
    /// value from the operation.
    /// </summary>
    public Task<Response<Unit>> EnqueueUpdateLoyaltyPointCountsForAllActorsAsync(EnqueueUpdateLoyaltyPointCountsForAllActorsCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "financial", "loyaltyPoints", "enqueueUpdateLoyaltyPointCountsForAllActors");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<Unit> EnqueueUpdateLoyaltyPointCountsForAllActors(EnqueueUpdateLoyaltyPointCountsForAllActorsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "financial", "loyaltyPoints", "enqueueUpdateLoyaltyPointCountsForAllActors");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Answers with a ResponseList instead of a Response; each KeyedResult pairs a Guid key with an
    /// int.
    /// </summary>
    public Task<ResponseList<KeyedResult<Guid, int>>> GetEstimatedLoyaltyPointsAsync(GetEstimatedLoyaltyPointsRequest request)
    {
        var responseTask = _httpSender.PostAsync<ResponseList<KeyedResult<Guid, int>>>(request, "financial", "loyaltyPoints", "getEstimatedLoyaltyPoints");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public ResponseList<KeyedResult<Guid, int>> GetEstimatedLoyaltyPoints(GetEstimatedLoyaltyPointsRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<KeyedResult<Guid, int>>>(request, "financial", "loyaltyPoints", "getEstimatedLoyaltyPoints");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Returns a single int inside the Response wrapper, unlike the keyed list above.
    /// </summary>
    public Task<Response<int>> GetLoyaltyPointsAsync(GetLoyaltyPointsRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<int>>(request, "financial", "loyaltyPoints", "getLoyaltyPoints");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<int> GetLoyaltyPoints(GetLoyaltyPointsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<int>>(request, "financial", "loyaltyPoints", "getLoyaltyPoints");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Received and spent histories are fetched by separate operations, each with its own request
    /// and page result type.
    /// </summary>
    public Task<Response<LoyaltyPointsReceivedPageResult>> GetReceivedLoyaltyPointsPageAsync(GetReceivedLoyaltyPointsPageRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<LoyaltyPointsReceivedPageResult>>(request, "financial", "loyaltyPoints", "getReceivedLoyaltyPointsPage");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<LoyaltyPointsReceivedPageResult> GetReceivedLoyaltyPointsPage(GetReceivedLoyaltyPointsPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<LoyaltyPointsReceivedPageResult>>(request, "financial", "loyaltyPoints", "getReceivedLoyaltyPointsPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Response<LoyaltyPointsSpentPageResult>> GetSpentLoyaltyPointsPageAsync(GetSpentLoyaltyPointsPageRequest request)
    {
        var responseTask = _httpSender.PostAsync<Response<LoyaltyPointsSpentPageResult>>(request, "financial", "loyaltyPoints", "getSpentLoyaltyPointsPage");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    /// <summary>
    /// Blocking form of the spent-page query; a failure is logged before it propagates.
    /// </summary>
    public Response<LoyaltyPointsSpentPageResult> GetSpentLoyaltyPointsPage(GetSpentLoyaltyPointsPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<LoyaltyPointsSpentPageResult>>(request, "financial", "loyaltyPoints", "getSpentLoyaltyPointsPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Commands travel the same post path as the requests above; only the payload type and
    /// operation name differ.
    /// </summary>
    public Task<Response<SpendLoyaltyPointsResult>> SpendLoyaltyPointsAsync(SpendLoyaltyPointsCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<SpendLoyaltyPointsResult>>(command, "financial", "loyaltyPoints", "spendLoyaltyPoints");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    /// <summary>
    /// Blocking counterpart; a failed post is logged here as a warning before the caller sees it.
    /// </summary>
    public Response<SpendLoyaltyPointsResult> SpendLoyaltyPoints(SpendLoyaltyPointsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<SpendLoyaltyPointsResult>>(command, "financial", "loyaltyPoints", "spendLoyaltyPoints");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Same task-returning pattern for tryApplyLoyaltyPoints, answered with a LoyaltyPointsResult.
    /// </summary>
    public Task<Response<LoyaltyPointsResult>> TryApplyLoyaltyPointsAsync(TryApplyLoyaltyPointsCommand command)
    {
        var responseTask = _httpSender.PostAsync<Response<LoyaltyPointsResult>>(command, "financial", "loyaltyPoints", "tryApplyLoyaltyPoints");
        responseTask.ConfigureAwait(false);

        return responseTask;
    }

    public Response<LoyaltyPointsResult> TryApplyLoyaltyPoints(TryApplyLoyaltyPointsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<LoyaltyPointsResult>>(command, "financial", "loyaltyPoints", "tryApplyLoyaltyPoints");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            // For this last operation too, the failure is logged and rethrown rather than
            // swallowed, so blocking callers always see it.
            throw;
        }
    }
}
