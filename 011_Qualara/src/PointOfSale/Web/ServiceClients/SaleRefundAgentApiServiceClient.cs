/*
 * Sends the single sale refund agent operation, assigning a refund receipt, to the remote API by
 * posting the command to "pos", "saleRefundAgent", "assignSaleRefundReceipt". It offers a
 * task-returning form and a blocking form that share the same route.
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
    class SaleRefundAgentApiServiceClient : WebClient<ISaleRefundAgentApiServiceAsyncClient>, ISaleRefundAgentApiServiceAsyncClient, ISaleRefundAgentApiServiceClient
    {
        public SaleRefundAgentApiServiceClient(WebClientConfiguration config, ILog<SaleRefundAgentApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        public override ISaleRefundAgentApiServiceAsyncClient Service => this;

        /// <summary>
        /// Only the blocking form below logs failures; this one returns the sender's task
        /// unchanged.
        /// </summary>
        public Task<Response<Unit>> AssignSaleRefundReceiptAsync(AssignSaleRefundReceiptCommand command) { var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "pos", "saleRefundAgent", "assignSaleRefundReceipt"); responseTask.ConfigureAwait(false); return responseTask; }
        /// <summary>
        /// Exceptions are logged at warning level with their full text and then rethrown unchanged,
        /// so the caller still sees them.
        /// </summary>
        public Response<Unit> AssignSaleRefundReceipt(AssignSaleRefundReceiptCommand command) { try { return _httpSender.Post<Response<Unit>>(command, "pos", "saleRefundAgent", "assignSaleRefundReceipt"); } catch (Exception exception) { _log.Warn(exception.ToString()); throw; } }
    }
}
