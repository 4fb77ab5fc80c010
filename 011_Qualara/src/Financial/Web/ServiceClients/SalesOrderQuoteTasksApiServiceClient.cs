/*
 * Offers one operation, attaching a task to a sales order quote, as an awaitable call and a
 * blocking call. Both pass the command to the injected sender's POST under "financial",
 * "salesOrderQuoteTasks" and "attachTaskToSalesOrderQuote". The blocking call logs any exception
 * at warning level before rethrowing it.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    internal class SalesOrderQuoteTasksApiServiceClient :
        WebClient<ISalesOrderQuoteTasksApiServiceAsyncClient>,
        ISalesOrderQuoteTasksApiServiceAsyncClient,
        ISalesOrderQuoteTasksApiServiceClient
    {
        public SalesOrderQuoteTasksApiServiceClient(WebClientConfiguration config, ILog<SalesOrderQuoteTasksApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this, making the instance its own async client for the base WebClient.
        /// </summary>
        public override ISalesOrderQuoteTasksApiServiceAsyncClient Service => this;

        public Task<Response<Unit>> AttachTaskToSalesOrderQuoteAsync(AttachTaskToSalesOrderQuoteCommand command)
        {
            // The task is not awaited here, so exceptions reach the caller at its await with no
            // logging.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderQuoteTasks", "attachTaskToSalesOrderQuote");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> AttachTaskToSalesOrderQuote(AttachTaskToSalesOrderQuoteCommand command)
        {
            try
            {
                // Response<Unit> carries no result payload beyond the response wrapper.
                return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderQuoteTasks", "attachTaskToSalesOrderQuote");
            }
            catch (Exception ex)
            {
                // This logs the full exception text, and the bare throw then rethrows it with its
                // original stack trace.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
