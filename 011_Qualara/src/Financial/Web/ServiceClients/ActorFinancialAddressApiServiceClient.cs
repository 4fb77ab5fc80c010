/*
 * Joins the actor financial address client's partial parts onto the WebClient base. The
 * constructor passes configuration, the typed logger and the HTTP sender straight to the base.
 */
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal partial class ActorFinancialAddressApiServiceClient : WebClient<IActorFinancialAddressApiServiceAsyncClient>,
        IActorFinancialAddressApiServiceAsyncClient,
        IActorFinancialAddressApiServiceClient
    {
        public ActorFinancialAddressApiServiceClient(
            WebClientConfiguration config,
            ILog<ActorFinancialAddressApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance, so the base's async service reference is backed by the methods in
        /// the async part.
        /// </summary>
        public override IActorFinancialAddressApiServiceAsyncClient Service => this;
    }
}
