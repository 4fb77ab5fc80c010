/*
 * Exposes the sale refund endpoints of the remote API as pairs of task-returning and blocking
 * calls, each posting its command or request to "pos", "saleRefund" and an action name. Reads and
 * commands alike travel as POST bodies. Commands get back a bare Response<Unit>, a single refund
 * arrives as GetResult<SaleRefund>, and the plural query returns a ResponseList of entries keyed
 * by int. Blocking calls write the exception text as a warning and rethrow; the task forms pass
 * failures on without logging.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
namespace Qualara.PointOfSale.Web.ServiceClients
{
    class SaleRefundApiServiceClient : WebClient<ISaleRefundApiServiceAsyncClient>, ISaleRefundApiServiceAsyncClient, ISaleRefundApiServiceClient
    {
        /// <summary>
        /// The configuration, logger and sender go straight to the base class; this class declares
        /// no fields of its own.
        /// </summary>
        public SaleRefundApiServiceClient(WebClientConfiguration config, ILog<SaleRefundApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        public override ISaleRefundApiServiceAsyncClient Service => this;

        public Task<Response<Unit>> DiscardSaleRefundAsync(DiscardSaleRefundCommand command) { var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "saleRefund", "discardSaleRefund"); responseTask.ConfigureAwait(false); return responseTask; }
        public Response<Unit> DiscardSaleRefund(DiscardSaleRefundCommand command) { try { return _httpSender.Post<Response<Unit>>(command, "pos", "saleRefund", "discardSaleRefund"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
        /// <summary>
        /// Fetches one refund; the response wraps a GetResult&lt;SaleRefund&gt; rather than the
        /// refund directly.
        /// </summary>
        public Task<Response<GetResult<SaleRefund>>> GetSaleRefundAsync(GetSaleRefundRequest request) { var responseTask = _httpSender.PostAsync<Response<GetResult<SaleRefund>>>(request, "pos", "saleRefund", "getSaleRefund"); responseTask.ConfigureAwait(false); return responseTask; }
        public Response<GetResult<SaleRefund>> GetSaleRefund(GetSaleRefundRequest request) { try { return _httpSender.Post<Response<GetResult<SaleRefund>>>(request, "pos", "saleRefund", "getSaleRefund"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
        /// <summary>
        /// Returns ResponseList rather than Response, with each SaleRefund paired with an int key
        /// inside KeyedResult.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, SaleRefund>>> GetSaleRefundsAsync(GetSaleRefundsRequest request) { var responseTask = _httpSender.PostAsync<ResponseList<KeyedResult<int, SaleRefund>>>(request, "pos", "saleRefund", "getSaleRefunds"); responseTask.ConfigureAwait(false); return responseTask; }
        public ResponseList<KeyedResult<int, SaleRefund>> GetSaleRefunds(GetSaleRefundsRequest request) { try { return _httpSender.Post<ResponseList<KeyedResult<int, SaleRefund>>>(request, "pos", "saleRefund", "getSaleRefunds"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
        public Task<Response<Unit>> ReprintSaleRefundReceiptAsync(ReprintSaleRefundReceiptCommand command) { var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "saleRefund", "reprintSaleRefundReceipt"); responseTask.ConfigureAwait(false); return responseTask; }
        /// <summary>
        /// Uses the same route as the async reprint call; the catch only adds a warning entry, so
        /// the caller still receives the exception.
        /// </summary>
        public Response<Unit> ReprintSaleRefundReceipt(ReprintSaleRefundReceiptCommand command) { try { return _httpSender.Post<Response<Unit>>(command, "pos", "saleRefund", "reprintSaleRefundReceipt"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
    }
}
