/*
 * Builds the financial attachment type client on the WebClient base from its partial parts. The
 * constructor only hands configuration, logger and sender to the base.
 */
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal partial class FinancialAttachmentTypeApiServiceClient : WebClient<IFinancialAttachmentTypeApiServiceAsyncClient>,
        IFinancialAttachmentTypeApiServiceAsyncClient,
        IFinancialAttachmentTypeApiServiceClient
    {
        public FinancialAttachmentTypeApiServiceClient(
            WebClientConfiguration config,
            ILog<FinancialAttachmentTypeApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this, so the base's async service calls resolve to the methods in the async
        /// part.
        /// </summary>
        public override IFinancialAttachmentTypeApiServiceAsyncClient Service => this;
    }
}
