/*
 * Forwards customer-subscription operations to the remote financial service. These cover create,
 * read, list, page, update and delete, plus checking approval state, enqueuing a state refresh for
 * all customers, and turning on or retrying subscription synchronization. Each operation exists as
 * a task-returning method and as a blocking method, and both POST the same object to the same
 * three route strings through the inherited IHttpSender. Blocking methods log exceptions as
 * warnings and rethrow them; task methods pass the sender's task straight back. No state is kept
 * between calls beyond what the base class holds.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class CustomerSubscriptionApiServiceClient : WebClient<ICustomerSubscriptionApiServiceAsyncClient>, ICustomerSubscriptionApiServiceAsyncClient, ICustomerSubscriptionApiServiceClient
    {
        /// <summary>
        /// Hands all three dependencies to the base WebClient, which supplies the _httpSender and
        /// _log members used throughout.
        /// </summary>
        public CustomerSubscriptionApiServiceClient(
                WebClientConfiguration config,
                ILog<CustomerSubscriptionApiServiceClient> log,
                IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        /// <summary>
        /// Exposes this instance as the async contract, so Service callers reach the Async methods
        /// of this same object.
        /// </summary>
        public override ICustomerSubscriptionApiServiceAsyncClient Service => this;

        public Task<Response<CheckCustomerSubscriptionsApprovalStateInBillwerkResult>> CheckCustomerSubscriptionsApprovalStateInBillwerkAsync(CheckCustomerSubscriptionsApprovalStateInBillwerkRequest request)
        {
            // The request is posted as-is and the response is returned without inspection, so the
            // caller must examine its contents. Exceptions are not caught here, unlike in the
            // blocking variant.
            Task<Response<CheckCustomerSubscriptionsApprovalStateInBillwerkResult>> task = _httpSender.PostAsync<Response<CheckCustomerSubscriptionsApprovalStateInBillwerkResult>>(request, "financial", "customerSubscription", "checkCustomerSubscriptionsApprovalStateInBillwerk");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<CheckCustomerSubscriptionsApprovalStateInBillwerkResult> CheckCustomerSubscriptionsApprovalStateInBillwerk(CheckCustomerSubscriptionsApprovalStateInBillwerkRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckCustomerSubscriptionsApprovalStateInBillwerkResult>>(request, "financial", "customerSubscription", "checkCustomerSubscriptionsApprovalStateInBillwerk");
            }
            catch (Exception exception)
            {
                // Warn-level log of the full exception text, then a rethrow that keeps the
                // original stack trace; every blocking method in this class follows this pattern.
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<CreateCustomerSubscriptionResult>> CreateCustomerSubscriptionAsync(CreateCustomerSubscriptionCommand command)
        {
            // Create returns a dedicated result type, while update and the synchronization
            // commands return Response<Unit> with no payload.
            Task<Response<CreateCustomerSubscriptionResult>> task = _httpSender.PostAsync<Response<CreateCustomerSubscriptionResult>>(command, "financial", "customerSubscription", "createCustomerSubscription");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<CreateCustomerSubscriptionResult> CreateCustomerSubscription(CreateCustomerSubscriptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateCustomerSubscriptionResult>>(command, "financial", "customerSubscription", "createCustomerSubscription");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<DeleteCustomerSubscriptionResult>> DeleteCustomerSubscriptionAsync(DeleteCustomerSubscriptionCommand command)
        {
            // Delete also has its own result type. Whatever it reports about the removed
            // subscription comes only from the service's response, since no check is made here.
            Task<Response<DeleteCustomerSubscriptionResult>> task = _httpSender.PostAsync<Response<DeleteCustomerSubscriptionResult>>(command, "financial", "customerSubscription", "deleteCustomerSubscription");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<DeleteCustomerSubscriptionResult> DeleteCustomerSubscription(DeleteCustomerSubscriptionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteCustomerSubscriptionResult>>(command, "financial", "customerSubscription", "deleteCustomerSubscription");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> EnqueueUpdateActiveSubscriptionStateForAllCustomersAsync(EnqueueUpdateActiveSubscriptionStateForAllCustomersCommand command)
        {
            // Returns Response<Unit>, so the caller gets no payload describing the work this
            // command enqueues.
            Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "customerSubscription", "enqueueUpdateActiveSubscriptionStateForAllCustomers");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> EnqueueUpdateActiveSubscriptionStateForAllCustomers(EnqueueUpdateActiveSubscriptionStateForAllCustomersCommand command)
        {
            try
            {
                // Only the call itself is guarded; the command object is passed through untouched
                // and not validated here.
                return _httpSender.Post<Response<Unit>>(command, "financial", "customerSubscription", "enqueueUpdateActiveSubscriptionStateForAllCustomers");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<CustomerSubscription>>> GetCustomerSubscriptionAsync(GetCustomerSubscriptionRequest request)
        {
            // A single fetch wraps the subscription in GetResult inside Response, two layers the
            // caller must unwrap. The instance and page reads below use different shapes.
            Task<Response<GetResult<CustomerSubscription>>> task = _httpSender.PostAsync<Response<GetResult<CustomerSubscription>>>(request, "financial", "customerSubscription", "getCustomerSubscription");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<GetResult<CustomerSubscription>> GetCustomerSubscription(GetCustomerSubscriptionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CustomerSubscription>>>(request, "financial", "customerSubscription", "getCustomerSubscription");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<IList<CustomerSubscription>>> GetCustomerSubscriptionsByInstanceAsync(GetCustomerSubscriptionsByInstanceRequest request)
        {
            // Returns the whole set for an instance as one IList in a single response, with no
            // paging, unlike GetCustomerSubscriptionsPage.
            Task<Response<IList<CustomerSubscription>>> task = _httpSender.PostAsync<Response<IList<CustomerSubscription>>>(request, "financial", "customerSubscription", "getCustomerSubscriptionsByInstance");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<IList<CustomerSubscription>> GetCustomerSubscriptionsByInstance(GetCustomerSubscriptionsByInstanceRequest request)
        {
            try
            {
                // A large list arrives in one synchronous call, so the calling thread blocks until
                // the full response is received or an exception is logged and rethrown.
                return _httpSender.Post<Response<IList<CustomerSubscription>>>(request, "financial", "customerSubscription", "getCustomerSubscriptionsByInstance");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<GetCustomerSubscriptionsPageResult>> GetCustomerSubscriptionsPageAsync(GetCustomerSubscriptionsPageRequest request)
        {
            // Any paging parameters travel inside the request object, which is posted unchanged;
            // the page result type is returned as the service sends it.
            Task<Response<GetCustomerSubscriptionsPageResult>> task = _httpSender.PostAsync<Response<GetCustomerSubscriptionsPageResult>>(request, "financial", "customerSubscription", "getCustomerSubscriptionsPage");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<GetCustomerSubscriptionsPageResult> GetCustomerSubscriptionsPage(GetCustomerSubscriptionsPageRequest request)
        {
            try
            {
                // Same route strings as the async variant, so both return the same page shape.
                return _httpSender.Post<Response<GetCustomerSubscriptionsPageResult>>(request, "financial", "customerSubscription", "getCustomerSubscriptionsPage");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> RetryCustomerSubscriptionSynchronizationToBillwerkAsync(RetryCustomerSubscriptionSynchronizationToBillwerkCommand command)
        {
            // The retry command is posted as-is with no local retry loop. A failed call surfaces
            // once to the caller, and it is up to the caller whether to repeat it.
            Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "customerSubscription", "retryCustomerSubscriptionSynchronizationToBillwerk");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> RetryCustomerSubscriptionSynchronizationToBillwerk(RetryCustomerSubscriptionSynchronizationToBillwerkCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "customerSubscription", "retryCustomerSubscriptionSynchronizationToBillwerk");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> TurnOnCustomerSubscriptionsSynchronizationToBillwerkAsync(TurnOnCustomerSubscriptionsSynchronizationToBillwerkCommand command)
        {
            // Turning synchronization on is a single POST returning Response<Unit>; this client
            // keeps no flag recording that it was turned on.
            Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "customerSubscription", "turnOnCustomerSubscriptionsSynchronizationToBillwerk");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> TurnOnCustomerSubscriptionsSynchronizationToBillwerk(TurnOnCustomerSubscriptionsSynchronizationToBillwerkCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "customerSubscription", "turnOnCustomerSubscriptionsSynchronizationToBillwerk");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateCustomerSubscriptionAsync(UpdateCustomerSubscriptionCommand command)
        {
            // Update returns no payload; the caller must read the response envelope to learn the
            // outcome.
            Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "customerSubscription", "updateCustomerSubscription");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> UpdateCustomerSubscription(UpdateCustomerSubscriptionCommand command)
        {
            try
            {
                // Identical route to the async update, so both variants hit the same operation.
                return _httpSender.Post<Response<Unit>>(command, "financial", "customerSubscription", "updateCustomerSubscription");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
