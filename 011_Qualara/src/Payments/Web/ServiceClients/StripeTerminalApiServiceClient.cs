/*
 * Exposes the Stripe terminal operations as paired async and blocking calls, each a POST through
 * the inherited HTTP sender to a route built from "payments", "stripeTerminal" and the operation
 * name. The async variant of each pair hands back the sender's task untouched. The blocking
 * variant logs any exception as a warning before rethrowing it. Both variants pass identical
 * arguments to the sender, so they differ only in how the caller waits and in the logging.
 */
#nullable enable

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;


namespace Qualara.Payments.Web.ServiceClients
{
    internal class StripeTerminalApiServiceClient
        : WebClient<IStripeTerminalApiServiceAsyncClient>
        , IStripeTerminalApiServiceAsyncClient
        , IStripeTerminalApiServiceClient
    {
        /// <summary>
        /// All three dependencies go straight to the base class, and this constructor stores
        /// nothing itself. The _log and _httpSender used by the methods below are inherited from
        /// the base.
        /// </summary>
        public StripeTerminalApiServiceClient(WebClientConfiguration config, ILog<StripeTerminalApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this instance, so the base class's async service surface is made up of the async
        /// methods of this class.
        /// </summary>
        public override IStripeTerminalApiServiceAsyncClient Service => this;

        public Task<Response<GetListResult<StripeLocation>>> GetStripeLocationsAsync(GetStripeLocationsRequest request)
        {
            // There is no try/catch and no await here, so the task is returned as is. A failed
            // request surfaces only where the caller awaits the task, and it is not logged here.
            return _httpSender.PostAsync<Response<GetListResult<StripeLocation>>>(request, "payments", "stripeTerminal", "getStripeLocations");
        }

        public Response<GetListResult<StripeLocation>> GetStripeLocations(GetStripeLocationsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<StripeLocation>>>(request, "payments", "stripeTerminal", "getStripeLocations");
            }
            catch (Exception ex)
            {
                // ex.ToString() records the exception type, message and stack trace. The bare
                // throw that follows keeps the original stack for the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<StripeTerminalConnectionToken>>> GetStripeTerminalConnectionTokenAsync(GetStripeTerminalConnectionTokenRequest request)
        {
            return _httpSender.PostAsync<Response<GetResult<StripeTerminalConnectionToken>>>(request, "payments", "stripeTerminal", "getStripeTerminalConnectionToken");
        }

        public Response<GetResult<StripeTerminalConnectionToken>> GetStripeTerminalConnectionToken(GetStripeTerminalConnectionTokenRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<StripeTerminalConnectionToken>>>(request, "payments", "stripeTerminal", "getStripeTerminalConnectionToken");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetListResult<StripeTerminal>>> GetStripeTerminalsAsync(GetStripeTerminalsRequest request)
        {
            return _httpSender.PostAsync<Response<GetListResult<StripeTerminal>>>(request, "payments", "stripeTerminal", "getStripeTerminals");
        }

        public Response<GetListResult<StripeTerminal>> GetStripeTerminals(GetStripeTerminalsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<StripeTerminal>>>(request, "payments", "stripeTerminal", "getStripeTerminals");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
