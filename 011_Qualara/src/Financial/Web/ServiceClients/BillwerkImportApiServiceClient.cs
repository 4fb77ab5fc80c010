/*
 * Exposes the billwerkImport operations of the financial service as one client object, giving each
 * operation an asynchronous method that returns the sender's task and a blocking twin that makes
 * the same post. Both forms pass the request or command to the IHttpSender held by the WebClient
 * base, along with the names "financial", "billwerkImport" and the operation name, and type the
 * reply as Response of that operation's result. Only the blocking forms log a failure, as a
 * warning holding the exception's full text, and then rethrow it unchanged. The class keeps no
 * state of its own, and nothing in it requires one call to come before another.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// One instance implements both the async and the blocking contract, so a caller holding either
    /// interface reaches the same sender and log.
    /// </summary>
    internal class BillwerkImportApiServiceClient
        : WebClient<IBillwerkImportApiServiceAsyncClient>
        , IBillwerkImportApiServiceAsyncClient
        , IBillwerkImportApiServiceClient
    {
        /// <summary>
        /// Does nothing beyond handing the configuration, log and sender to the WebClient base; the
        /// methods below use the inherited _httpSender and _log.
        /// </summary>
        public BillwerkImportApiServiceClient(WebClientConfiguration config, ILog<BillwerkImportApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns the instance itself as the async contract the base is typed with, so no separate
        /// service object is created or kept.
        /// </summary>
        public override IBillwerkImportApiServiceAsyncClient Service => this;

        /// <summary>
        /// The task from PostAsync is returned without being awaited, so a fault reaches whoever
        /// awaits it and is not logged here, unlike in the blocking form below.
        /// </summary>
        public Task<Response<DeleteEmptiedBillwerkPlansResult>> DeleteEmptiedBillwerkPlansAsync(DeleteEmptiedBillwerkPlansCommand command)
        {
            return _httpSender.PostAsync<Response<DeleteEmptiedBillwerkPlansResult>>(command,
                "financial", "billwerkImport", "deleteEmptiedBillwerkPlans");
        }

        public Response<DeleteEmptiedBillwerkPlansResult> DeleteEmptiedBillwerkPlans(DeleteEmptiedBillwerkPlansCommand command)
        {
            try
            {
                // Makes the same post as the async form but blocks until the sender returns the
                // response.
                return _httpSender.Post<Response<DeleteEmptiedBillwerkPlansResult>>(command,
                    "financial", "billwerkImport", "deleteEmptiedBillwerkPlans");
            }
            catch (Exception e)
            {
                // ToString gives the exception type, message, inner exceptions and stack trace, so
                // the warning records the whole failure rather than just the message.
                _log.Warn(e.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers still see and handle the failure after it has been logged.
                throw;
            }
        }

        /// <summary>
        /// Shares the BillwerkImportRequisitionsStatus result type with
        /// GetBillwerkTakeOverStatusAsync; the two calls differ only in the operation name sent.
        /// </summary>
        public Task<Response<BillwerkImportRequisitionsStatus>> GetBillwerkCustomersImportStatusAsync(GetBillwerkCustomersImportStatusRequest request)
        {
            return _httpSender.PostAsync<Response<BillwerkImportRequisitionsStatus>>(request,
                "financial", "billwerkImport", "getBillwerkCustomersImportStatus");
        }

        public Response<BillwerkImportRequisitionsStatus> GetBillwerkCustomersImportStatus(GetBillwerkCustomersImportStatusRequest request)
        {
            try
            {
                return _httpSender.Post<Response<BillwerkImportRequisitionsStatus>>(request,
                    "financial", "billwerkImport", "getBillwerkCustomersImportStatus");
            }
            catch (Exception e)
            {
                // Same logging as the other blocking methods: the full exception text goes out as
                // a warning before the rethrow.
                _log.Warn(e.ToString());
                throw;
            }
        }
        
        /// <summary>
        /// The subscriptions come back as an IReadOnlyList, so through this type a caller can read
        /// them but cannot add or remove entries.
        /// </summary>
        public Task<Response<IReadOnlyList<CustomerSubscription>>> GetBillwerkImportedCustomerSubscriptionsAsync(GetBillwerkImportedCustomerSubscriptionsRequest request)
        {
            return _httpSender.PostAsync<Response<IReadOnlyList<CustomerSubscription>>>(request,
                "financial", "billwerkImport", "getBillwerkImportedCustomerSubscriptions");
        }

        public Response<IReadOnlyList<CustomerSubscription>> GetBillwerkImportedCustomerSubscriptions(GetBillwerkImportedCustomerSubscriptionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<CustomerSubscription>>>(request,
                    "financial", "billwerkImport", "getBillwerkImportedCustomerSubscriptions");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// The result list holds ImportBillwerkCustomerRequisitionSubscription items, unlike the
        /// CustomerSubscription items returned by the imported customer subscriptions call above.
        /// </summary>
        public Task<Response<IReadOnlyList<ImportBillwerkCustomerRequisitionSubscription>>> GetBillwerkImportedRequisitionSubscriptionsAsync(GetBillwerkImportedRequisitionSubscriptionsRequest request)
        {
            return _httpSender.PostAsync<Response<IReadOnlyList<ImportBillwerkCustomerRequisitionSubscription>>>(request,
                "financial", "billwerkImport", "getBillwerkImportedRequisitionSubscriptions");
        }

        public Response<IReadOnlyList<ImportBillwerkCustomerRequisitionSubscription>> GetBillwerkImportedRequisitionSubscriptions(GetBillwerkImportedRequisitionSubscriptionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<ImportBillwerkCustomerRequisitionSubscription>>>(request,
                    "financial", "billwerkImport", "getBillwerkImportedRequisitionSubscriptions");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<BillwerkImportRequisitionsPage>> GetBillwerkImportRequisitionsPageAsync(GetBillwerkImportRequisitionsPageRequest request)
        {
            return _httpSender.PostAsync<Response<BillwerkImportRequisitionsPage>>(request,
                "financial", "billwerkImport", "getBillwerkImportRequisitionsPage");
        }

        public Response<BillwerkImportRequisitionsPage> GetBillwerkImportRequisitionsPage(GetBillwerkImportRequisitionsPageRequest request)
        {
            try
            {
                // Blocks until the sender returns the page response and logs any failure before
                // rethrowing it.
                return _httpSender.Post<Response<BillwerkImportRequisitionsPage>>(request,
                    "financial", "billwerkImport", "getBillwerkImportRequisitionsPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the same status type as the customers import status call but sends the
        /// getBillwerkTakeOverStatus operation name.
        /// </summary>
        public Task<Response<BillwerkImportRequisitionsStatus>> GetBillwerkTakeOverStatusAsync(GetBillwerkTakeOverStatusRequest request)
        {
            return _httpSender.PostAsync<Response<BillwerkImportRequisitionsStatus>>(request,
                "financial", "billwerkImport", "getBillwerkTakeOverStatus");
        }

        public Response<BillwerkImportRequisitionsStatus> GetBillwerkTakeOverStatus(GetBillwerkTakeOverStatusRequest request)
        {
            try
            {
                return _httpSender.Post<Response<BillwerkImportRequisitionsStatus>>(request,
                    "financial", "billwerkImport", "getBillwerkTakeOverStatus");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        public Task<Response<StartBillwerkCustomersImportResult>> StartBillwerkCustomersImportAsync(StartBillwerkCustomersImportCommand command)
        {
            // Holding the task in a local before returning it changes nothing; the task is still
            // handed back unawaited and unlogged.
            var task =_httpSender.PostAsync<Response<StartBillwerkCustomersImportResult>>(command,
                "financial", "billwerkImport", "startBillwerkCustomersImport");
            return task;
        }

        public Response<StartBillwerkCustomersImportResult> StartBillwerkCustomersImport(StartBillwerkCustomersImportCommand command)
        {
            try
            {
                // Posts the command and waits for the sender's response; an exception is logged as
                // a warning and then rethrown as it is.
                return _httpSender.Post<Response<StartBillwerkCustomersImportResult>>(command, "financial",
                    "billwerkImport", "startBillwerkCustomersImport");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the sender's task directly, so any fault from the take-over request surfaces
        /// only to the code that awaits it.
        /// </summary>
        public Task<Response<StartBillwerkTakeOverResult>> StartBillwerkTakeOverAsync(StartBillwerkTakeOverCommand command)
        {
            return _httpSender.PostAsync<Response<StartBillwerkTakeOverResult>>(command,
                "financial", "billwerkImport", "startBillwerkTakeOver");
        }

        public Response<StartBillwerkTakeOverResult> StartBillwerkTakeOver(StartBillwerkTakeOverCommand command)
        {
            try
            {
                // The blocking form of the take-over start, with the same names as the async form
                // and the same log-then-rethrow handling.
                return _httpSender.Post<Response<StartBillwerkTakeOverResult>>(command, "financial",
                    "billwerkImport", "startBillwerkTakeOver");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
