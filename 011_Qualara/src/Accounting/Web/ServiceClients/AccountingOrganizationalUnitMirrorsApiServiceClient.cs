/*
 * Sends one synchronize command for accounting organizational unit mirrors to the accounting
 * service as an HTTP POST addressed by three route segments. The async method returns the sender's
 * task as is. Its blocking twin posts the same command to the same route, logs any exception at
 * warning level and rethrows it. Both use the sender and logger held by the base class.
 */
using System;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    internal class AccountingOrganizationalUnitMirrorsApiServiceClient : WebClient<IAccountingOrganizationalUnitMirrorsApiServiceAsyncClient>, IAccountingOrganizationalUnitMirrorsApiServiceAsyncClient, IAccountingOrganizationalUnitMirrorsApiServiceClient
    {
        public AccountingOrganizationalUnitMirrorsApiServiceClient(WebClientConfiguration config, ILog<AccountingOrganizationalUnitMirrorsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Returns this same object, so the base's typed Service view is the client itself.
        /// </summary>
        public override IAccountingOrganizationalUnitMirrorsApiServiceAsyncClient Service => this;

        #region IAccountingOrganizationalUnitMirrorsApiServiceAsyncClient (Api)

        public Task<Response<Core.Contract.Api.Response.Result.Unit>> SynchronizeAccountingOrganizationalUnitMirrorsAsync(SynchronizeAccountingOrganizationalUnitMirrorsCommand command)
        {
            var httpTask = _httpSender.PostAsync<Response<Core.Contract.Api.Response.Result.Unit>>(command, "accounting", "accountingOrganizationalUnitMirrors", "synchronizeAccountingOrganizationalUnitMirrors");
            httpTask.ConfigureAwait(continueOnCapturedContext: false);

            return httpTask;
        }

        #endregion

        #region IAccountingOrganizationalUnitMirrorsApiServiceClient (Synchronous versions of the Async API calls made available for convenience).

        public Response<Core.Contract.Api.Response.Result.Unit> SynchronizeAccountingOrganizationalUnitMirrors(SynchronizeAccountingOrganizationalUnitMirrorsCommand command)
        {
            try { return _httpSender.Post<Response<Core.Contract.Api.Response.Result.Unit>>(command, "accounting", "accountingOrganizationalUnitMirrors", "synchronizeAccountingOrganizationalUnitMirrors"); }
            catch (Exception ex)
            {
                // ToString() puts the type, message, stack trace and inner exceptions into one
                // warning, and the bare throw then keeps the original stack trace.
                _log.Warn(ex.ToString());
                throw;
            }
        }
        #endregion
    }
}
