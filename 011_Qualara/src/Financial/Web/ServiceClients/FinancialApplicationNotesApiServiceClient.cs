/*
 * Puts the application notes client together on the WebClient base. The constructor forwards
 * configuration, logger and sender, and the partial parts supply the one operation in both forms.
 */
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal partial class FinancialApplicationNotesApiServiceClient : WebClient<IFinancialApplicationNotesApiServiceAsyncClient>,
        IFinancialApplicationNotesApiServiceAsyncClient,
        IFinancialApplicationNotesApiServiceClient
    {
        public FinancialApplicationNotesApiServiceClient(
            WebClientConfiguration config,
            ILog<FinancialApplicationNotesApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service is this instance, so the base reaches the async send method directly.
        /// </summary>
        public override IFinancialApplicationNotesApiServiceAsyncClient Service => this;
    }
}
