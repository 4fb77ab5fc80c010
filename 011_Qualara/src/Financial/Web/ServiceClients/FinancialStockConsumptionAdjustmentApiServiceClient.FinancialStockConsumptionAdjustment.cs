/*
 * Exposes the requisition summary query of the financial service's stock-consumption-adjustment
 * area as a task-based call and a blocking call. Both send the request through the injected
 * IHttpSender as a POST addressed by "financial", "financialStockConsumptionAdjustment" and the
 * operation name, and return the typed Response the sender produces. The Service override returns
 * this same object, so the async interface the base exposes is served by these methods.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class FinancialStockConsumptionAdjustmentApiServiceClient : WebClient<IFinancialStockConsumptionAdjustmentApiServiceAsyncClient>, IFinancialStockConsumptionAdjustmentApiServiceAsyncClient, IFinancialStockConsumptionAdjustmentApiServiceClient
    {
        public FinancialStockConsumptionAdjustmentApiServiceClient(WebClientConfiguration config, ILog<FinancialStockConsumptionAdjustmentApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IFinancialStockConsumptionAdjustmentApiServiceAsyncClient Service { get { return this; } }

        public Task<Response<FinancialStockConsumptionAdjustmentsRequisitionSummary>> GetFinancialStockConsumptionAdjustmentsRequisitionSummaryAsync(GetFinancialStockConsumptionAdjustmentsRequisitionSummaryRequest request)
        {
            // The sender's task is returned unawaited, so a failure reaches the caller only when
            // it awaits it, and this path logs nothing.
            var response = _httpSender.PostAsync<Response<FinancialStockConsumptionAdjustmentsRequisitionSummary>>(request, "financial", "financialStockConsumptionAdjustment", "getFinancialStockConsumptionAdjustmentsRequisitionSummary");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<FinancialStockConsumptionAdjustmentsRequisitionSummary> GetFinancialStockConsumptionAdjustmentsRequisitionSummary(GetFinancialStockConsumptionAdjustmentsRequisitionSummaryRequest request)
        {
            try
            {
                return _httpSender.Post<Response<FinancialStockConsumptionAdjustmentsRequisitionSummary>>(request, "financial", "financialStockConsumptionAdjustment", "getFinancialStockConsumptionAdjustmentsRequisitionSummary");
            }
            catch (Exception exc)
            {
                // Logs the exception text with its stack trace, then the bare throw rethrows the
                // same exception unchanged.
                _log.Warn(exc.ToString());
                throw;
            }
        }
    }
}
