/*
 * Queries the financial service over HTTP POST, at "financial", "financialDataExistence", for
 * whether related financial data exists, in an asynchronous and a synchronous form. Both forms
 * send the request through the inherited sender. Only the synchronous form logs a failure, as a
 * warning, before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Financial.Web.ServiceClients
{
    internal class FinancialDataExistenceApiServiceClient : WebClient<IFinancialDataExistenceApiServiceAsyncClient>, IFinancialDataExistenceApiServiceAsyncClient, IFinancialDataExistenceApiServiceClient
    {

        public FinancialDataExistenceApiServiceClient(WebClientConfiguration config, ILog<FinancialDataExistenceApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        public override IFinancialDataExistenceApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// Returns the sender's task as is, with a List&lt;FinancialDataExistenceResult&gt; inside
        /// the Response, and does no logging.
        /// </summary>
        public Task<Response<List<FinancialDataExistenceResult>>> CheckFinancialRelatedDataExistenceAsync(CheckFinancialRelatedDataExistenceRequest request)
        {
            var response = _httpSender.PostAsync<Response<List<FinancialDataExistenceResult>>>(request, "financial", "financialDataExistence", "checkFinancialRelatedDataExistence");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Blocks on Post. On failure it writes the full exception text at warning level and then
        /// rethrows the same exception with its stack trace intact.
        /// </summary>
        public Response<List<FinancialDataExistenceResult>> CheckFinancialRelatedDataExistence(CheckFinancialRelatedDataExistenceRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<FinancialDataExistenceResult>>>(request, "financial", "financialDataExistence", "checkFinancialRelatedDataExistence");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());

                throw;
            }
        }
    }
}
