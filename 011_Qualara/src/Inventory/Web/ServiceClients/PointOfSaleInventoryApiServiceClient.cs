/*
 * Exposes one remote query, a paged cash register product projection, in an async and a sync form
 * through the inherited _httpSender. The async form returns the PostAsync task unawaited. The sync
 * form calls Post, logs any exception as a warning and rethrows it. Both forms send the request
 * object with the same operation strings.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class PointOfSaleInventoryApiServiceClient : WebClient<IPointOfSaleInventoryApiServiceAsyncClient>, IPointOfSaleInventoryApiServiceAsyncClient, IPointOfSaleInventoryApiServiceClient
    {
        public override IPointOfSaleInventoryApiServiceAsyncClient Service => this;

        public PointOfSaleInventoryApiServiceClient(WebClientConfiguration config,
            ILog<PointOfSaleInventoryApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #region Async methods

        /// <summary>
        /// Gets the cash register product projection page
        /// </summary>
        /// <returns>CashRegisterProductProjectionPageResult</returns>
        public Task<Response<CashRegisterProductProjectionPageResult>> GetCashRegisterProductProjectionPageAsync(GetCashRegisterProductProjectionPageRequest request)
        {
            // The request object is the POST body. No try/catch here, so a failure goes to the
            // caller without a log entry from this class.
            var response = _httpSender.PostAsync<Response<CashRegisterProductProjectionPageResult>>(request, "inventory", "pointOfSaleInventory", "getCashRegisterProductProjectionPage");
            response.ConfigureAwait(false);
            return response;
        }

        #endregion

        #region Sync methods

        /// <summary>
        /// Gets the cash register product projection page
        /// </summary>
        /// <returns>CashRegisterProductProjectionPageResult</returns>
        public Response<CashRegisterProductProjectionPageResult> GetCashRegisterProductProjectionPage(GetCashRegisterProductProjectionPageRequest request)
        {
            try
            {
                // Same strings as the async form; an exception is written at Warn level, then
                // rethrown unchanged by the bare throw.
                return _httpSender.Post<Response<CashRegisterProductProjectionPageResult>>(request, "inventory", "pointOfSaleInventory", "getCashRegisterProductProjectionPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        #endregion
    }
}
