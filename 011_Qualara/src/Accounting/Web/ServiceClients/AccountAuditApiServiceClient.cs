/*
 * Client for the account audit log: its single operation posts a GetAccountAuditLogsPageRequest to
 * the "accounting" and "accountAudit" route through the inherited sender. The operation has a
 * Task-returning form and a blocking form, and only the blocking form logs a failure at warning
 * level before rethrowing it.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients
{
    internal class AccountAuditApiServiceClient : WebClient<IAccountAuditApiServiceAsyncClient>, IAccountAuditApiServiceAsyncClient, IAccountAuditApiServiceClient
    {
        public AccountAuditApiServiceClient(
            WebClientConfiguration config,
            ILog<AccountAuditApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this so that the base class exposes this instance as the async audit client.
        /// </summary>
        public override IAccountAuditApiServiceAsyncClient Service => this;

        public Task<Response<GetAuditLogPageResult>> GetAccountAuditLogsPageAsync(GetAccountAuditLogsPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetAuditLogPageResult>>(request, "accounting", "accountAudit", "getAccountAuditLogsPage");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<GetAuditLogPageResult> GetAccountAuditLogsPage(GetAccountAuditLogsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetAuditLogPageResult>>(request, "accounting", "accountAudit", "getAccountAuditLogsPage");
            }
            catch (Exception exception)
            {
                // Logs the full exception text and then rethrows the same exception; the async
                // form above does neither.
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
