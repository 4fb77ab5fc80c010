/*
 * Declares the awaitable form of the customer subscription client, and it extends
 * ICustomerSubscriptionApiServiceClient, so an implementation has to supply both the blocking and
 * the Task-based version of every call. Each method here takes the same request or command type as
 * its synchronous counterpart and returns the same Response payload wrapped in a Task. Every
 * member is marked MustUseReturnValue, so callers should await the task and read its Response
 * rather than discard it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface ICustomerSubscriptionApiServiceAsyncClient : ICustomerSubscriptionApiServiceClient
    {
		[MustUseReturnValue]
        Task<Response<GetCustomerSubscriptionsPageResult>> GetCustomerSubscriptionsPageAsync(GetCustomerSubscriptionsPageRequest request);
		[MustUseReturnValue]
        Task<Response<GetResult<CustomerSubscription>>> GetCustomerSubscriptionAsync(GetCustomerSubscriptionRequest request);
		[MustUseReturnValue]
        Task<Response<IList<CustomerSubscription>>> GetCustomerSubscriptionsByInstanceAsync(GetCustomerSubscriptionsByInstanceRequest request);
		[MustUseReturnValue]
        Task<Response<CreateCustomerSubscriptionResult>> CreateCustomerSubscriptionAsync(CreateCustomerSubscriptionCommand command);
		/// <summary>
		/// Update, the two synchronization commands and the enqueue command all resolve to
		/// Response&lt;Unit&gt;. Unit carries no payload, so the Response envelope is the only
		/// outcome the caller receives.
		/// </summary>
		[MustUseReturnValue]
        Task<Response<Unit>> UpdateCustomerSubscriptionAsync(UpdateCustomerSubscriptionCommand command);
		[MustUseReturnValue]
        Task<Response<DeleteCustomerSubscriptionResult>> DeleteCustomerSubscriptionAsync(DeleteCustomerSubscriptionCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> TurnOnCustomerSubscriptionsSynchronizationToBillwerkAsync(TurnOnCustomerSubscriptionsSynchronizationToBillwerkCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> RetryCustomerSubscriptionSynchronizationToBillwerkAsync(RetryCustomerSubscriptionSynchronizationToBillwerkCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> EnqueueUpdateActiveSubscriptionStateForAllCustomersAsync(EnqueueUpdateActiveSubscriptionStateForAllCustomersCommand command);
		[MustUseReturnValue]
        Task<Response<CheckCustomerSubscriptionsApprovalStateInBillwerkResult>> CheckCustomerSubscriptionsApprovalStateInBillwerkAsync(CheckCustomerSubscriptionsApprovalStateInBillwerkRequest request);
	}
}
