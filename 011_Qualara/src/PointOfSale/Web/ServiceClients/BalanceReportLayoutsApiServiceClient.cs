/*
 * Forwards two balance-report-layout queries to the remote "pos" API through an injected
 * IHttpSender: an existence check and a fetch of all layouts. Each query comes as an asynchronous
 * method that returns the sender's task and a blocking twin that logs any exception and rethrows
 * it. Both halves use the controller part "balanceReportLayouts".
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    using Qualara.Core.Contract.WebClient;
    using Qualara.Core.Contract.Logging;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Response;
    using System.Collections.Generic;
    
    /// <summary>
    /// Implements both the async and the blocking layout interfaces on one WebClient subclass.
    /// </summary>
    internal class BalanceReportLayoutsApiServiceClient : WebClient<IBalanceReportLayoutsApiServiceAsyncClient>, IBalanceReportLayoutsApiServiceAsyncClient, IBalanceReportLayoutsApiServiceClient
    {
        public BalanceReportLayoutsApiServiceClient(WebClientConfiguration config, ILog<BalanceReportLayoutsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this makes the base class's async client the same object.
        /// </summary>
        public override IBalanceReportLayoutsApiServiceAsyncClient Service => this;

        public Task<Response<bool>> CheckBalanceReportLayoutsExistAsync(CheckBalanceReportLayoutsExistRequest request)
        {
            // The bool result arrives inside Response; failures are left to the awaiting caller.
            var callTask = _httpSender.PostAsync<Response<bool>>(request, "pos", "balanceReportLayouts", "checkBalanceReportLayoutsExist");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<bool> CheckBalanceReportLayoutsExist(CheckBalanceReportLayoutsExistRequest request)
        {
            try
            {
                    return _httpSender.Post<Response<bool>>(request, "pos", "balanceReportLayouts", "checkBalanceReportLayoutsExist");
                }
            catch (System.Exception ex)
            {
                // Logs the whole exception text as a warning and rethrows the same exception
                // object.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<IList<BalanceReportLayout>>> GetAllBalanceReportLayoutsAsync(GetAllBalanceReportLayoutsRequest request)
        {
            // The layouts come back as an IList inside Response, unlike the ResponseList wrapper
            // used for list queries in other clients.
            var callTask = _httpSender.PostAsync<Response<IList<BalanceReportLayout>>>(request, "pos", "balanceReportLayouts", "getAllBalanceReportLayouts");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<IList<BalanceReportLayout>> GetAllBalanceReportLayouts(GetAllBalanceReportLayoutsRequest request)
        {
            try
            {
                    return _httpSender.Post<Response<IList<BalanceReportLayout>>>(request, "pos", "balanceReportLayouts", "getAllBalanceReportLayouts");
                }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
