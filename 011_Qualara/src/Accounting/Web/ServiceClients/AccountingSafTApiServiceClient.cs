/*
 * Fetches one remote accounting query, a list of FinancialAccountSafTInfo, in an awaitable form
 * and a blocking form. Both post the request through the inherited HTTP sender with the same three
 * strings and the same result type. The blocking form logs a failure as a warning and then
 * rethrows it, while the awaitable form hands back the sender's task without logging.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    internal class AccountingSafTApiServiceClient : WebClient<IAccountingSafTApiServiceAsyncClient>, IAccountingSafTApiServiceAsyncClient, IAccountingSafTApiServiceClient
    {
        public AccountingSafTApiServiceClient(WebClientConfiguration config, ILog<AccountingSafTApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }
        
        /// <summary>
        /// Returns the instance itself, so the async service the base class exposes is made up of
        /// these same methods.
        /// </summary>
        public override IAccountingSafTApiServiceAsyncClient Service => this;
        
        public Task<Response<List<FinancialAccountSafTInfo>>> GetFinancialAccountSafTInfosAsync(GetFinancialAccountSafTInfosRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<FinancialAccountSafTInfo>>>(request, "accounting", "accountingSafT", "getFinancialAccountSafTInfos");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<List<FinancialAccountSafTInfo>> GetFinancialAccountSafTInfos(GetFinancialAccountSafTInfosRequest request)
        {
            try { return _httpSender.Post<Response<List<FinancialAccountSafTInfo>>>(request, "accounting", "accountingSafT", "getFinancialAccountSafTInfos"); }
            catch (Exception ex) { _log.Warn(ex.ToString()); throw; }
        }
    }
}
