/*
 * Defines the blocking operations for customer subscriptions, and the async interface builds on
 * them. They cover a paged query, a single read, a lookup by instance, create, update and delete,
 * plus commands that turn on or retry synchronization and one that enqueues an update of active
 * subscription state for all customers. Each call takes one request or command object and returns
 * its result inside a Response.
 */
using System.Collections.Generic;
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface ICustomerSubscriptionApiServiceClient
    {
		[MustUseReturnValue]
        Response<GetCustomerSubscriptionsPageResult> GetCustomerSubscriptionsPage(GetCustomerSubscriptionsPageRequest request);
		[MustUseReturnValue]
        Response<GetResult<CustomerSubscription>> GetCustomerSubscription(GetCustomerSubscriptionRequest request);
		/// <summary>
		/// Unlike the paged query and the single read, this lookup returns the subscriptions as a
		/// plain IList inside the Response, with no page result or GetResult wrapper around them.
		/// </summary>
		[MustUseReturnValue]
        Response<IList<CustomerSubscription>> GetCustomerSubscriptionsByInstance(GetCustomerSubscriptionsByInstanceRequest request);
		[MustUseReturnValue]
        Response<CreateCustomerSubscriptionResult> CreateCustomerSubscription(CreateCustomerSubscriptionCommand command);
		[MustUseReturnValue]
        Response<Unit> UpdateCustomerSubscription(UpdateCustomerSubscriptionCommand command);
		[MustUseReturnValue]
        Response<DeleteCustomerSubscriptionResult> DeleteCustomerSubscription(DeleteCustomerSubscriptionCommand command);
		[MustUseReturnValue]
        Response<Unit> TurnOnCustomerSubscriptionsSynchronizationToBillwerk(TurnOnCustomerSubscriptionsSynchronizationToBillwerkCommand command);
		[MustUseReturnValue]
        Response<Unit> RetryCustomerSubscriptionSynchronizationToBillwerk(RetryCustomerSubscriptionSynchronizationToBillwerkCommand command);
		[MustUseReturnValue]
        Response<Unit> EnqueueUpdateActiveSubscriptionStateForAllCustomers(EnqueueUpdateActiveSubscriptionStateForAllCustomersCommand command);
		[MustUseReturnValue]
        Response<CheckCustomerSubscriptionsApprovalStateInBillwerkResult> CheckCustomerSubscriptionsApprovalStateInBillwerk(CheckCustomerSubscriptionsApprovalStateInBillwerkRequest request);
    }
}
