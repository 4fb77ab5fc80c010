/*
 * Client for the billwerkCustomer operations of the payments service, built the same way as the
 * other service clients. Each operation has an async method that returns the _httpSender task and
 * a blocking method that wraps the same Post call in a try/catch. The catch logs a warning and
 * rethrows. Both variants send the command or request with "payments", "billwerkCustomer" and the
 * operation name, and type the reply with the Response wrapper shared across the API contracts.
 * Reads, a page read, create and update all go out as posts. The class keeps no state of its own
 * beyond what WebClient provides.
 */
using System;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Payments.Web.ServiceClients
{
    /// <summary>
    /// Implementing both interfaces on one class lets the module registration map every client
    /// interface to this one type.
    /// </summary>
    internal class BillwerkCustomerApiServiceClient
        : WebClient<IBillwerkCustomerApiServiceAsyncClient>,
        IBillwerkCustomerApiServiceAsyncClient,
        IBillwerkCustomerApiServiceClient
    {
        public BillwerkCustomerApiServiceClient(
            WebClientConfiguration config,
            ILog<BillwerkCustomerApiServiceClient> log,
            IHttpSender httpSender
        )
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returning this satisfies the base class's demand for the async interface without a
        /// separate adapter object.
        /// </summary>
        public override IBillwerkCustomerApiServiceAsyncClient Service => this;

        /// <summary>
        /// The create reply uses the shared CreateResult type inside Response, not an
        /// account-specific result type.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<
                Qualara.Core.Contract.Api.Response.Result.CreateResult
            >
        > CreateBillwerkCustomerAsync(CreateBillwerkCustomerCommand command) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<
                    Qualara.Core.Contract.Api.Response.Result.CreateResult
                >
            >(command, "payments", "billwerkCustomer", "createBillwerkCustomer");

        /// <summary>
        /// Blocking variant of CreateBillwerkCustomerAsync with the same command and endpoint.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CreateResult> CreateBillwerkCustomer(
            CreateBillwerkCustomerCommand command
        )
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.CreateResult
                    >
                >(command, "payments", "billwerkCustomer", "createBillwerkCustomer");
            }
            catch (Exception exception)
            {
                // The full exception text, including its stack trace and inner exceptions, goes to
                // the warning log before the rethrow.
                _log.Warn(exception.ToString());
                // The bare throw keeps the original stack trace for callers up the chain.
                throw;
            }
        }

        /// <summary>
        /// GetResult&lt;BillwerkCustomer&gt; wraps the looked-up customer, so callers unwrap two
        /// layers: the Response and then the GetResult.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<
                Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkCustomer>
            >
        > GetBillwerkCustomerByIdentifierAsync(GetBillwerkCustomerByIdentifierRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<
                    Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkCustomer>
                >
            >(
                request,
                "payments",
                "billwerkCustomer",
                "getBillwerkCustomerByIdentifier"
            );

        /// <summary>
        /// Same endpoint as the async lookup; it differs only by blocking and by logging failures.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<
            Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkCustomer>
        > GetBillwerkCustomerByIdentifier(GetBillwerkCustomerByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.GetResult<BillwerkCustomer>
                    >
                >(request, "payments", "billwerkCustomer", "getBillwerkCustomerByIdentifier");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The request's fields decide which page is asked for; this method forwards it untouched
        /// and returns the typed page result.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<GetBillwerkCustomersFromBillwerkPageResult>
        > GetBillwerkCustomersFromBillwerkPageAsync(GetBillwerkCustomersFromBillwerkPageRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<GetBillwerkCustomersFromBillwerkPageResult>
            >(
                request,
                "payments",
                "billwerkCustomer",
                "getBillwerkCustomersFromBillwerkPage"
            );

        /// <summary>
        /// Blocking page read. A caller walking many pages pays one blocking round trip per call.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<GetBillwerkCustomersFromBillwerkPageResult> GetBillwerkCustomersFromBillwerkPage(
            GetBillwerkCustomersFromBillwerkPageRequest request
        )
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<GetBillwerkCustomersFromBillwerkPageResult>
                >(request, "payments", "billwerkCustomer", "getBillwerkCustomersFromBillwerkPage");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The update returns Unit, so success or failure is carried only by the Response wrapper.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>
        > UpdateBillwerkCustomerAsync(UpdateBillwerkCustomerCommand command) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>
            >(command, "payments", "billwerkCustomer", "updateBillwerkCustomer");

        /// <summary>
        /// Blocking update; a thrown exception is logged and then re-raised unchanged.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> UpdateBillwerkCustomer(
            UpdateBillwerkCustomerCommand command
        )
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.Unit
                    >
                >(command, "payments", "billwerkCustomer", "updateBillwerkCustomer");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
