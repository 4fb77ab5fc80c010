/*
 * Client-side wrapper that sends sale-screen toolbar layout commands and queries to a remote HTTP
 * API through an injected sender. Each operation comes as a pair: an async method that returns the
 * sender's task directly, and a blocking method that calls the synchronous sender and logs any
 * exception as a warning before rethrowing it. Both forms pass the request object plus the
 * segments "pos", "saleScreenToolbarLayout" and an operation name to the sender, so the two
 * members of a pair must use the same operation string to reach the same endpoint. The class keeps
 * no state of its own beyond what the constructor hands to the base class.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// Implementing both the async and the blocking interfaces lets callers of either one use the
    /// same object and reach the same endpoints.
    /// </summary>
    internal class SaleScreenToolbarLayoutApiServiceClient : WebClient<ISaleScreenToolbarLayoutApiServiceAsyncClient>,
        ISaleScreenToolbarLayoutApiServiceAsyncClient, ISaleScreenToolbarLayoutApiServiceClient
    {
        /// <summary>
        /// The config, logger and sender go straight to the base class, and the methods below use
        /// them as _httpSender and _log.
        /// </summary>
        public SaleScreenToolbarLayoutApiServiceClient(WebClientConfiguration config,
            ILog<SaleScreenToolbarLayoutApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returning this means the base class's Service view resolves to this object, so calls
        /// made through it land on the async methods here.
        /// </summary>
        public override ISaleScreenToolbarLayoutApiServiceAsyncClient Service => this;

        public Task<Response<CreateResult>> CreateSaleScreenToolbarLayoutAsync(CreateSaleScreenToolbarLayoutCommand command)
        {
            // There is no try/catch here, so a failure reaches the caller through the returned
            // task, or as an exception thrown by PostAsync itself, without being logged by this
            // class.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "pos",
                "saleScreenToolbarLayout", "createSaleScreenToolbarLayout");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateSaleScreenToolbarLayout(CreateSaleScreenToolbarLayoutCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "pos",
                    "saleScreenToolbarLayout", "createSaleScreenToolbarLayout");
            }
            catch (Exception ex)
            {
                // The full exception text, including its stack trace, is logged at warning level,
                // and the bare throw then rethrows the same exception with its original stack, so
                // callers still see the failure.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Although this is a read, it is sent as a POST with the request object as its body, like
        /// every other call in this class.
        /// </summary>
        public Task<Response<GetResult<SaleScreenToolbarLayout>>> GetSaleScreenToolbarLayoutByOrganizationalUnitAsync(
            GetSaleScreenToolbarLayoutByOrganizationalUnitRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<SaleScreenToolbarLayout>>>(request, "pos",
                "saleScreenToolbarLayout", "getSaleScreenToolbarLayoutByOrganizationalUnit");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<SaleScreenToolbarLayout>> GetSaleScreenToolbarLayoutByOrganizationalUnit(
            GetSaleScreenToolbarLayoutByOrganizationalUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SaleScreenToolbarLayout>>>(request, "pos",
                    "saleScreenToolbarLayout", "getSaleScreenToolbarLayoutByOrganizationalUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This differs from the single-layout lookup above only in its operation name and result
        /// type, which is SaleScreenToolbarLayoutsModel rather than one SaleScreenToolbarLayout.
        /// </summary>
        public Task<Response<GetResult<SaleScreenToolbarLayoutsModel>>> GetSaleScreenToolbarsByOrganizationalUnitAsync(
            GetSaleScreenToolbarsByOrganizationalUnitRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<SaleScreenToolbarLayoutsModel>>>(request, "pos",
                "saleScreenToolbarLayout", "getSaleScreenToolbarsByOrganizationalUnit");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<SaleScreenToolbarLayoutsModel>> GetSaleScreenToolbarsByOrganizationalUnit(
            GetSaleScreenToolbarsByOrganizationalUnitRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<SaleScreenToolbarLayoutsModel>>>(request, "pos",
                    "saleScreenToolbarLayout", "getSaleScreenToolbarsByOrganizationalUnit");
            }
            catch (Exception ex)
            {
                // This uses the same log-and-rethrow pattern as the other blocking methods, so a
                // failed lookup is logged here and then handled by the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The reset and update calls return Response&lt;Unit&gt; instead of a GetResult or
        /// CreateResult payload.
        /// </summary>
        public Task<Response<Unit>> ResetSaleScreenToolbarLayoutToParentAsync(
            ResetSaleScreenToolbarLayoutToParentCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos",
                "saleScreenToolbarLayout", "resetSaleScreenToolbarLayoutToParent");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> ResetSaleScreenToolbarLayoutToParent(
            ResetSaleScreenToolbarLayoutToParentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos",
                    "saleScreenToolbarLayout", "resetSaleScreenToolbarLayoutToParent");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateSaleScreenToolbarLayoutAsync(
            UpdateSaleScreenToolbarLayoutCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos",
                "saleScreenToolbarLayout", "updateSaleScreenToolbarLayout");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateSaleScreenToolbarLayout(UpdateSaleScreenToolbarLayoutCommand command)
        {
            try
            {
                // The update goes to its own operation name, so it stays separate from create even
                // though both post a command object.
                return _httpSender.Post<Response<Unit>>(command, "pos",
                    "saleScreenToolbarLayout", "updateSaleScreenToolbarLayout");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
