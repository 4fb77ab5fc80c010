/*
 * Exposes the remote payments operations on billwerk subscriptions as typed POST calls: apply a
 * plan, check approval state for one subscription or many, create, list a customer's subscriptions
 * from billwerk, and look up by unique id. Each operation is an async and sync pair that sends the
 * same object to the same "payments"/"billwerkSubscription" operation through the inherited
 * _httpSender. The async form returns the sender's task unawaited. The sync form logs any
 * exception as a warning before rethrowing it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Payments.Web.ServiceClients;

internal class BillwerkSubscriptionApiServiceClient
    : WebClient<IBillwerkSubscriptionApiServiceAsyncClient>, IBillwerkSubscriptionApiServiceAsyncClient, IBillwerkSubscriptionApiServiceClient
{
    /// <summary>
    /// Forwards all three dependencies to the WebClient base; _httpSender and _log used below come
    /// from there.
    /// </summary>
    public BillwerkSubscriptionApiServiceClient(WebClientConfiguration config,
        ILog<BillwerkSubscriptionApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Service returns this instance, so the async interface seen through the base class is
    /// implemented by this same object.
    /// </summary>
    public override IBillwerkSubscriptionApiServiceAsyncClient Service => this;
    /// <summary>
    /// Applying a plan yields Response&lt;Unit&gt;. There is no payload to read, and the outcome is
    /// carried only by the envelope or by a thrown exception.
    /// </summary>
    public Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> ApplyBillwerkSubscriptionPlanAsync(ApplyBillwerkSubscriptionPlanCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(
            command, "payments", "billwerkSubscription", "applyBillwerkSubscriptionPlan");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    /// <summary>
    /// Same remote operation as ApplyBillwerkSubscriptionPlanAsync, but it blocks on Post and
    /// returns the Response directly.
    /// </summary>
    public Response<Qualara.Core.Contract.Api.Response.Result.Unit> ApplyBillwerkSubscriptionPlan(ApplyBillwerkSubscriptionPlanCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(
                command, "payments", "billwerkSubscription", "applyBillwerkSubscriptionPlan");
        }
        catch (Exception ex)
        {
            // The warning records the full exception, stack included. The bare throw then passes
            // the same exception on with its stack trace preserved.
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Single-subscription form of the approval check; it posts to
    /// "checkBillwerkSubscriptionApprovalState" and reads one
    /// CheckBillwerkSubscriptionApprovalStateResult.
    /// </summary>
    public Task<Response<CheckBillwerkSubscriptionApprovalStateResult>> CheckBillwerkSubscriptionApprovalStateAsync(CheckBillwerkSubscriptionApprovalStateRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<CheckBillwerkSubscriptionApprovalStateResult>>(
            request, "payments", "billwerkSubscription", "checkBillwerkSubscriptionApprovalState");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<CheckBillwerkSubscriptionApprovalStateResult> CheckBillwerkSubscriptionApprovalState(CheckBillwerkSubscriptionApprovalStateRequest request)
    {
        try
        {
            return _httpSender.Post<Response<CheckBillwerkSubscriptionApprovalStateResult>>(
                request, "payments", "billwerkSubscription", "checkBillwerkSubscriptionApprovalState");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Batch form of the approval check: the reply is a read-only list of KeyedResult entries, each
    /// pairing a Guid with its own CheckBillwerkSubscriptionApprovalStateResult. Callers can
    /// therefore match results by key, without relying on list order. The operation name differs
    /// from the single form only by "Subscriptions", so the two are easy to mix up.
    /// </summary>
    public Task<Response<IReadOnlyList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<Guid, CheckBillwerkSubscriptionApprovalStateResult>>>> CheckBillwerkSubscriptionsApprovalStateAsync(CheckBillwerkSubscriptionsApprovalStateRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<IReadOnlyList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<Guid, CheckBillwerkSubscriptionApprovalStateResult>>>>(
            request, "payments", "billwerkSubscription", "checkBillwerkSubscriptionsApprovalState");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    /// <summary>
    /// Sync counterpart of the batch check. It uses the same Guid-keyed list type and the same
    /// "checkBillwerkSubscriptionsApprovalState" operation.
    /// </summary>
    public Response<IReadOnlyList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<Guid, CheckBillwerkSubscriptionApprovalStateResult>>> CheckBillwerkSubscriptionsApprovalState(CheckBillwerkSubscriptionsApprovalStateRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IReadOnlyList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<Guid, CheckBillwerkSubscriptionApprovalStateResult>>>>(
                request, "payments", "billwerkSubscription", "checkBillwerkSubscriptionsApprovalState");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Creating a subscription yields the shared CreateResult wrapper, the same type the plan and
    /// invoice create calls use.
    /// </summary>
    public Task<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>> CreateBillwerkSubscriptionAsync(CreateBillwerkSubscriptionCommand command)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>>(
            command, "payments", "billwerkSubscription", "createBillwerkSubscription");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<Qualara.Core.Contract.Api.Response.Result.CreateResult> CreateBillwerkSubscription(CreateBillwerkSubscriptionCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>>(
                command, "payments", "billwerkSubscription", "createBillwerkSubscription");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Lists a customer's subscriptions via "getBillwerkCustomerSubscriptionsFromBillwerk". The
    /// reply is a GetListResult of BillwerkSubscriptionInfo, not the BillwerkSubscription type
    /// returned by the unique-id lookup below.
    /// </summary>
    public Task<Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<BillwerkSubscriptionInfo>>> GetBillwerkCustomerSubscriptionsFromBillwerkAsync(GetBillwerkCustomerSubscriptionsFromBillwerkRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<BillwerkSubscriptionInfo>>>(
            request, "payments", "billwerkSubscription", "getBillwerkCustomerSubscriptionsFromBillwerk");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<BillwerkSubscriptionInfo>> GetBillwerkCustomerSubscriptionsFromBillwerk(GetBillwerkCustomerSubscriptionsFromBillwerkRequest request)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<BillwerkSubscriptionInfo>>>(
                request, "payments", "billwerkSubscription", "getBillwerkCustomerSubscriptionsFromBillwerk");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Looks up by unique id and reads the reply as GetResult&lt;BillwerkSubscription&gt;. As with
    /// every async method here, a failure reaches the caller only through the returned task, with
    /// no warning logged by this class.
    /// </summary>
    public Task<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkSubscription>>> GetBillwerkSubscriptionByUniqueIdAsync(GetBillwerkSubscriptionByUniqueIdRequest request)
    {
        var postTask = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkSubscription>>>(
            request, "payments", "billwerkSubscription", "getBillwerkSubscriptionByUniqueId");
        postTask.ConfigureAwait(false);
        return postTask;
    }

    public Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkSubscription>> GetBillwerkSubscriptionByUniqueId(GetBillwerkSubscriptionByUniqueIdRequest request)
    {
        try
        {
            return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkSubscription>>>(
                request, "payments", "billwerkSubscription", "getBillwerkSubscriptionByUniqueId");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
