/*
 * Builds the accounting draft settings client from three partial parts: this part passes
 * configuration, logger and HTTP sender to the WebClient base, and the other two parts add the
 * calls.
 */
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal partial class AccountingDraftSettingsApiServiceClient : WebClient<IAccountingDraftSettingsApiServiceAsyncClient>,
        IAccountingDraftSettingsApiServiceAsyncClient,
        IAccountingDraftSettingsApiServiceClient
    {
        public AccountingDraftSettingsApiServiceClient(
            WebClientConfiguration config,
            ILog<AccountingDraftSettingsApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this same instance, so the base class reaches the async methods declared
        /// in the other part.
        /// </summary>
        public override IAccountingDraftSettingsApiServiceAsyncClient Service => this;
    }
}
