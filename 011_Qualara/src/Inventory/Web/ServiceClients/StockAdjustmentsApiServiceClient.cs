/*
 * Exposes the inventory stock-adjustment operations as remote calls. Every method posts its
 * request or command object through the inherited HTTP sender, passing the segments "inventory",
 * "stockAdjustments" and an operation name, and reads back a typed Response envelope. Each
 * operation comes in two forms. The asynchronous form hands back the sender's task. The blocking
 * form wraps the same post in a catch that logs the exception as a warning and then rethrows it.
 * The class implements both client interfaces itself, keeps no state of its own between calls, and
 * needs no particular call order.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// The base WebClient is parameterised with the async interface, and this class satisfies that
    /// interface directly instead of wrapping a separate implementation.
    /// </summary>
    internal class StockAdjustmentsApiServiceClient: WebClient<IStockAdjustmentsApiServiceAsyncClient>, IStockAdjustmentsApiServiceAsyncClient,IStockAdjustmentsApiServiceClient
    {
        /// <summary>
        /// Adds nothing of its own. The configuration, typed log and sender go to the base, which
        /// supplies the _log and _httpSender used by every method below.
        /// </summary>
        public StockAdjustmentsApiServiceClient(
            WebClientConfiguration config, 
            ILog<StockAdjustmentsApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns the instance itself, so the base's Service view and this client are one object.
        /// </summary>
        public override IStockAdjustmentsApiServiceAsyncClient Service => this;

        /// <summary>
        /// The sender's task is returned without being awaited here. A failed post therefore
        /// surfaces only when the caller awaits it, and unlike the blocking counterpart, nothing is
        /// logged on this path.
        /// </summary>
        public Task<Response<Unit>> AdjustStockAppendixCostPricesAsync(AdjustStockAppendixCostPricesCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockAdjustments", "adjustStockAppendixCostPrices");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<Unit> AdjustStockAppendixCostPrices(AdjustStockAppendixCostPricesCommand command)
        {
            // The try exists only to log. ToString writes the exception type, message, inner
            // exceptions and stack trace as one warning, and the bare throw rethrows the same
            // exception object with its original stack trace intact.
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockAdjustments", "adjustStockAppendixCostPrices");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The Item and Items operations use distinct operation names, command types and result
        /// types, so a caller must pick the one matching the command it built.
        /// </summary>
        public Task<Response<AdjustStockItemCostPricesResult>> AdjustStockItemCostPricesAsync(AdjustStockItemCostPricesCommand command)
        {
            var response = _httpSender.PostAsync<Response<AdjustStockItemCostPricesResult>>(command, "inventory", "stockAdjustments", "adjustStockItemCostPrices");
            response.ConfigureAwait(false);
            return response;
        }
        /// <summary>
        /// Blocking counterpart with the same segments and result type, so both forms reach one
        /// endpoint.
        /// </summary>
        public Response<AdjustStockItemCostPricesResult> AdjustStockItemCostPrices(AdjustStockItemCostPricesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<AdjustStockItemCostPricesResult>>(command, "inventory", "stockAdjustments", "adjustStockItemCostPrices");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<AdjustStockItemsCostPricesResult>> AdjustStockItemsCostPricesAsync(AdjustStockItemsCostPricesCommand command)
        {
            var response = _httpSender.PostAsync<Response<AdjustStockItemsCostPricesResult>>(command, "inventory", "stockAdjustments", "adjustStockItemsCostPrices");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<AdjustStockItemsCostPricesResult> AdjustStockItemsCostPrices(AdjustStockItemsCostPricesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<AdjustStockItemsCostPricesResult>>(command, "inventory", "stockAdjustments", "adjustStockItemsCostPrices");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Even this check goes out as a POST. Its inputs travel in the request object given to the
        /// sender rather than as separate arguments.
        /// </summary>
        public Task<Response<CheckPendingAdjustmentRequisitionsResult>> CheckPendingAdjustmentRequisitionsAsync(CheckPendingAdjustmentRequisitionsRequest request)
        {
            var response = _httpSender.PostAsync<Response<CheckPendingAdjustmentRequisitionsResult>>(request, "inventory", "stockAdjustments", "checkPendingAdjustmentRequisitions");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<CheckPendingAdjustmentRequisitionsResult> CheckPendingAdjustmentRequisitions(CheckPendingAdjustmentRequisitionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckPendingAdjustmentRequisitionsResult>>(request, "inventory", "stockAdjustments", "checkPendingAdjustmentRequisitions");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The requisition comes back wrapped twice, in the Response envelope and in an inner
        /// GetResult, so callers unwrap both.
        /// </summary>
        public Task<Response<GetResult<StockAdjustmentRequisition>>> GetAdjustmentRequisitionAsync(GetAdjustmentRequisitionRequest request)
        {
            var response = _httpSender.PostAsync<Response<GetResult<StockAdjustmentRequisition>>>(request, "inventory", "stockAdjustments", "getAdjustmentRequisition");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<GetResult<StockAdjustmentRequisition>> GetAdjustmentRequisition(GetAdjustmentRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StockAdjustmentRequisition>>>(request, "inventory", "stockAdjustments", "getAdjustmentRequisition");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The list of EntityDescriptor inside the envelope is passed through unchanged; this
        /// client does no filtering or ordering.
        /// </summary>
        public Task<Response<IList<EntityDescriptor>>> GetProductsWithStockTransactionsAsync(GetProductsWithStockTransactionsRequest request)
        {
            var response = _httpSender.PostAsync<Response<IList<EntityDescriptor>>>(request, "inventory", "stockAdjustments", "getProductsWithStockTransactions");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<IList<EntityDescriptor>> GetProductsWithStockTransactions(GetProductsWithStockTransactionsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<EntityDescriptor>>>(request, "inventory", "stockAdjustments", "getProductsWithStockTransactions");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paging inputs travel in the request. Each call fetches one page, so any paging loop
        /// belongs to the caller.
        /// </summary>
        public Task<Response<StockEntryCostPriceAdjustmentPagedResult>> GetStockEntryCostPriceAdjustmentPageAsync(GetStockEntryCostPriceAdjustmentPageRequest request)
        {
            var response = _httpSender.PostAsync<Response<StockEntryCostPriceAdjustmentPagedResult>>(request, "inventory", "stockAdjustments", "getStockEntryCostPriceAdjustmentPage");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<StockEntryCostPriceAdjustmentPagedResult> GetStockEntryCostPriceAdjustmentPage(GetStockEntryCostPriceAdjustmentPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<StockEntryCostPriceAdjustmentPagedResult>>(request, "inventory", "stockAdjustments", "getStockEntryCostPriceAdjustmentPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Shares the Response of Unit result with the appendix adjustment and differs only in
        /// command type and operation name. The reply therefore carries only the envelope's
        /// outcome.
        /// </summary>
        public Task<Response<Unit>> RetrySendingCostPriceAdjustedMessagesAsync(RetrySendingCostPriceAdjustedMessagesCommand command)
        {
            var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockAdjustments", "retrySendingCostPriceAdjustedMessages");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<Unit> RetrySendingCostPriceAdjustedMessages(RetrySendingCostPriceAdjustedMessagesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "inventory", "stockAdjustments", "retrySendingCostPriceAdjustedMessages");
            }
            catch (Exception ex)
            {
                // Same log-then-rethrow as the other blocking methods. A change here affects only
                // this operation.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
