/*
 * Declares Billwerk subscription operations as a synchronous interface and an async interface
 * derived from it, in which the same six operations get Async twins that return Task-wrapped
 * Responses. Subscriptions can be created, looked up by unique id, listed per customer from
 * Billwerk, and have a plan applied, and their approval state can be checked singly or in a batch.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Payments.Web.ServiceClients;

public interface IBillwerkSubscriptionApiServiceClient
{
    /// <summary>
    /// Returns Unit, so success or failure is carried only by the Response itself.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> ApplyBillwerkSubscriptionPlan(ApplyBillwerkSubscriptionPlanCommand command);

    [MustUseReturnValue]
    Response<CheckBillwerkSubscriptionApprovalStateResult> CheckBillwerkSubscriptionApprovalState(CheckBillwerkSubscriptionApprovalStateRequest request);

    /// <summary>
    /// The batch check returns results keyed by Guid, so callers match each result to its
    /// subscription by key rather than by list position.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<KeyedResult<Guid, CheckBillwerkSubscriptionApprovalStateResult>>> CheckBillwerkSubscriptionsApprovalState(CheckBillwerkSubscriptionsApprovalStateRequest request);

    [MustUseReturnValue]
    Response<CreateResult> CreateBillwerkSubscription(CreateBillwerkSubscriptionCommand command);

    /// <summary>
    /// Wraps a GetListResult, while GetBillwerkSubscriptionByUniqueId wraps a single GetResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetListResult<BillwerkSubscriptionInfo>> GetBillwerkCustomerSubscriptionsFromBillwerk(GetBillwerkCustomerSubscriptionsFromBillwerkRequest request);

    [MustUseReturnValue]
    Response<GetResult<BillwerkSubscription>> GetBillwerkSubscriptionByUniqueId(GetBillwerkSubscriptionByUniqueIdRequest request);
}

public interface IBillwerkSubscriptionApiServiceAsyncClient : IBillwerkSubscriptionApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> ApplyBillwerkSubscriptionPlanAsync(ApplyBillwerkSubscriptionPlanCommand command);

    [MustUseReturnValue]
    Task<Response<CheckBillwerkSubscriptionApprovalStateResult>> CheckBillwerkSubscriptionApprovalStateAsync(CheckBillwerkSubscriptionApprovalStateRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<KeyedResult<Guid, CheckBillwerkSubscriptionApprovalStateResult>>>> CheckBillwerkSubscriptionsApprovalStateAsync(CheckBillwerkSubscriptionsApprovalStateRequest request);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateBillwerkSubscriptionAsync(CreateBillwerkSubscriptionCommand command);

    [MustUseReturnValue]
    Task<Response<GetListResult<BillwerkSubscriptionInfo>>> GetBillwerkCustomerSubscriptionsFromBillwerkAsync(GetBillwerkCustomerSubscriptionsFromBillwerkRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<BillwerkSubscription>>> GetBillwerkSubscriptionByUniqueIdAsync(GetBillwerkSubscriptionByUniqueIdRequest request);
}
