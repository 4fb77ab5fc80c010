/*
 * Wraps the single two-factor call of the security web API. It posts a
 * GenerateTwoFaSecretKeyRequest to "security", "twoFactorAuthentication",
 * "generateTwoFaSecretKey", either asynchronously or blocking, with the blocking form logging and
 * rethrowing failures.
 */
using System;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    internal class TwoFactorAuthenticationApiServiceClient :
        WebClient<ITwoFactorAuthenticationApiServiceAsyncClient>,
        ITwoFactorAuthenticationApiServiceAsyncClient,ITwoFactorAuthenticationApiServiceClient
    {
        public TwoFactorAuthenticationApiServiceClient(WebClientConfiguration config, ILog<TwoFactorAuthenticationApiServiceClient> log, IHttpSender httpSender) :
            base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Returns itself, because this class is its own async client.
        /// </summary>
        public override ITwoFactorAuthenticationApiServiceAsyncClient Service => this;
        /// <summary>
        /// The key comes back as a plain string inside Response, and nothing here parses or checks
        /// its content.
        /// </summary>
        public Task<Response<string>> GenerateTwoFaSecretKeyAsync(GenerateTwoFaSecretKeyRequest request)
        {
            var t = _httpSender.PostAsync<Response<string>>(request, "security", "twoFactorAuthentication", "generateTwoFaSecretKey");
            t.ConfigureAwait(false);
            return t;
        }
        /// <summary>
        /// On failure, the exception text is logged as a warning and the same exception is rethrown
        /// to the caller.
        /// </summary>
        public Response<string> GenerateTwoFaSecretKey(GenerateTwoFaSecretKeyRequest request)
        {
            try
            {
                return _httpSender.Post<Response<string>>(request, "security", "twoFactorAuthentication", "generateTwoFaSecretKey");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
