/*
 * Combines the action code client's sync and async parts under the WebClient base. The constructor
 * only forwards its dependencies.
 */
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
    internal partial class ActionCodeApiServiceClient : WebClient<IActionCodeApiServiceAsyncClient>,
        IActionCodeApiServiceAsyncClient,
        IActionCodeApiServiceClient
    {
        public ActionCodeApiServiceClient(
            WebClientConfiguration config,
            ILog<ActionCodeApiServiceClient> log,
            IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Points the base class's Service at this object, so its async calls run the methods in
        /// the async part.
        /// </summary>
        public override IActionCodeApiServiceAsyncClient Service => this;
    }
}
