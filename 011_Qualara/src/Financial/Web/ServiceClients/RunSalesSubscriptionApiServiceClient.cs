/*
 * Exposes the runSalesSubscription operations of the financial service in the same shape as the
 * other service clients. Each operation has an async method that returns the sender's task
 * unawaited and a blocking method that posts through the inherited IHttpSender, logs any exception
 * as a warning and rethrows it. Every call sends its request or command with the names
 * "financial", "runSalesSubscription" and the operation name, and types the reply as Response of
 * the expected result. Several results are lists of KeyedResult<int, ...> values, and no state is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Implements both the async and the blocking interface on one instance, so code using either
    /// contract reaches the same sender and log.
    /// </summary>
    internal class RunSalesSubscriptionApiServiceClient
        : WebClient<IRunSalesSubscriptionApiServiceAsyncClient>
        , IRunSalesSubscriptionApiServiceAsyncClient
        , IRunSalesSubscriptionApiServiceClient
    {
        /// <summary>
        /// Only forwards configuration, log and sender to the WebClient base; every method below
        /// relies on the inherited _httpSender and _log.
        /// </summary>
        public RunSalesSubscriptionApiServiceClient(WebClientConfiguration config, ILog<RunSalesSubscriptionApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Hands back this instance as the async contract the base is typed with.
        /// </summary>
        public override IRunSalesSubscriptionApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns a flat IList of CustomerSubscriptionNextRunCandidate, whereas
        /// GetSubscriptionsCandidatesToRunAsync returns a single SubscriptionsCandidatesToRun
        /// object.
        /// </summary>
        public Task<Response<IList<CustomerSubscriptionNextRunCandidate>>> GetCustomerSubscriptionsCandidatesToRunAsync(GetCustomerSubscriptionsCandidatesToRunRequest request)
        {
            return _httpSender.PostAsync<Response<IList<CustomerSubscriptionNextRunCandidate>>>(request,
                "financial", "runSalesSubscription", "getCustomerSubscriptionsCandidatesToRun");
        }

        public Response<IList<CustomerSubscriptionNextRunCandidate>> GetCustomerSubscriptionsCandidatesToRun(GetCustomerSubscriptionsCandidatesToRunRequest request)
        {
            try
            {
                // Blocks until the sender returns the candidate list response.
                return _httpSender.Post<Response<IList<CustomerSubscriptionNextRunCandidate>>>(request, "financial",
                    "runSalesSubscription", "getCustomerSubscriptionsCandidatesToRun");
            }
            catch (Exception e)
            {
                // ToString includes the type, message, inner exceptions and stack trace, so the
                // warning keeps the full failure text.
                _log.Warn(e.ToString());
                // A bare throw keeps the original stack trace, so callers still receive the
                // exception after it has been logged.
                throw;
            }
        }

        public Task<Response<RunSalesSubscriptionsRequisitionsPage>> GetRunSalesSubscriptionsRequisitionsPageAsync(GetRunSalesSubscriptionsRequisitionsPageRequest request)
        {
            return _httpSender.PostAsync<Response<RunSalesSubscriptionsRequisitionsPage>>(request,
                "financial", "runSalesSubscription", "getRunSalesSubscriptionsRequisitionsPage");
        }

        public Response<RunSalesSubscriptionsRequisitionsPage> GetRunSalesSubscriptionsRequisitionsPage(GetRunSalesSubscriptionsRequisitionsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<RunSalesSubscriptionsRequisitionsPage>>(request, "financial",
                    "runSalesSubscription", "getRunSalesSubscriptionsRequisitionsPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Each entry is a KeyedResult with an int key and a RunSalesSubscriptionsRequisition
        /// value; the states call below uses the same int key type.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, RunSalesSubscriptionsRequisition>>>> GetRunSubscriptionsRequisitionsAsync(
            GetRunSubscriptionsRequisitionsRequest request)
        {
            return _httpSender.PostAsync<Response<IList<KeyedResult<int, RunSalesSubscriptionsRequisition>>>>(request,
                "financial", "runSalesSubscription", "getRunSubscriptionsRequisitions");
        }

        public Response<IList<KeyedResult<int, RunSalesSubscriptionsRequisition>>> GetRunSubscriptionsRequisitions(GetRunSubscriptionsRequisitionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyedResult<int, RunSalesSubscriptionsRequisition>>>>(request,
                    "financial", "runSalesSubscription", "getRunSubscriptionsRequisitions");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same int-keyed list shape as the requisitions call, but each value is a
        /// BackgroundWorkerRequisitionState.
        /// </summary>
        public Task<Response<IList<KeyedResult<int, BackgroundWorkerRequisitionState>>>> GetRunSubscriptionsRequisitionsStatesAsync(
            GetRunSubscriptionsRequisitionsStatesRequest request)
        {
            return _httpSender.PostAsync<Response<IList<KeyedResult<int, BackgroundWorkerRequisitionState>>>>(request,
                "financial", "runSalesSubscription", "getRunSubscriptionsRequisitionsStates");
        }

        public Response<IList<KeyedResult<int, BackgroundWorkerRequisitionState>>> GetRunSubscriptionsRequisitionsStates(
            GetRunSubscriptionsRequisitionsStatesRequest request)
        {
            try
            {
                // Posts the request and waits for the states response, logging any exception
                // before it is rethrown.
                return _httpSender.Post<Response<IList<KeyedResult<int, BackgroundWorkerRequisitionState>>>>(request,
                    "financial", "runSalesSubscription", "getRunSubscriptionsRequisitionsStates");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns one SubscriptionsCandidatesToRun object rather than a list, unlike the customer
        /// subscription candidate call.
        /// </summary>
        public Task<Response<SubscriptionsCandidatesToRun>> GetSubscriptionsCandidatesToRunAsync(GetSubscriptionsCandidatesToRunRequest request)
        {
            return _httpSender.PostAsync<Response<SubscriptionsCandidatesToRun>>(request,
                "financial", "runSalesSubscription", "getSubscriptionsCandidatesToRun");
        }

        public Response<SubscriptionsCandidatesToRun> GetSubscriptionsCandidatesToRun(GetSubscriptionsCandidatesToRunRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SubscriptionsCandidatesToRun>>(request,
                    "financial", "runSalesSubscription", "getSubscriptionsCandidatesToRun");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The task is returned unawaited, so a fault reaches only the awaiting caller and is never
        /// logged here, unlike RunSubscriptions below.
        /// </summary>
        public Task<Response<RunSubscriptionsResult>> RunSubscriptionsAsync(RunSubscriptionsCommand command)
        {
            return _httpSender.PostAsync<Response<RunSubscriptionsResult>>(command,
                "financial", "runSalesSubscription", "runSubscriptions");
        }

        public Response<RunSubscriptionsResult> RunSubscriptions(RunSubscriptionsCommand command)
        {
            try
            {
                // Posts the run command and blocks until the sender returns the
                // RunSubscriptionsResult response.
                return _httpSender.Post<Response<RunSubscriptionsResult>>(command,
                    "financial", "runSalesSubscription", "runSubscriptions");
            }
            catch (Exception e)
            {
                // As in every blocking method, the exception text is written as a warning and the
                // same exception is then rethrown to the caller.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
