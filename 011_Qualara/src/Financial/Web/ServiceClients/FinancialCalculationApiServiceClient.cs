/*
 * Requests item totals from the financial calculation endpoint, either as a task or as a blocking
 * call, by posting the GetItemTotalsRequest through the inherited IHttpSender. The blocking
 * variant logs any exception as a warning before rethrowing it, while the task variant returns the
 * sender's task unchanged.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class FinancialCalculationApiServiceClient : WebClient<IFinancialCalculationApiServiceAsyncClient>, IFinancialCalculationApiServiceAsyncClient, IFinancialCalculationApiServiceClient
    {
        public FinancialCalculationApiServiceClient(
                WebClientConfiguration config,
                ILog<FinancialCalculationApiServiceClient> log,
                IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        public override IFinancialCalculationApiServiceAsyncClient Service => this;

        public Task<Response<GetResult<ItemTotals>>> GetItemTotalsAsync(GetItemTotalsRequest request)
        {
            // The totals come back wrapped in GetResult inside Response. This client does no
            // arithmetic of its own and returns whatever the service computed.
            Task<Response<GetResult<ItemTotals>>> task = _httpSender.PostAsync<Response<GetResult<ItemTotals>>>(request, "financial", "financialCalculation", "getItemTotals");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<GetResult<ItemTotals>> GetItemTotals(GetItemTotalsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ItemTotals>>>(request, "financial", "financialCalculation", "getItemTotals");
            }
            catch (Exception exception)
            {
                // Logs the full exception text, then rethrows with the original stack trace so the
                // caller sees the sender's own failure.
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
