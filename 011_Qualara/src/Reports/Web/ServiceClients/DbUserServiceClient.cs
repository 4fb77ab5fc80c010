/*
 * Calls the remote current-database-user operation over HTTP through the inherited sender, in an
 * awaitable form and a blocking form. Both forms post the same request to the same three route
 * strings. Only the blocking form logs a failure, as a warning with the full exception text, and
 * then rethrows it.
 */
#region using

using System;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

#endregion

namespace Qualara.Reports.Web.ServiceClients
{
    // IDbUserApiServiceAsyncClient and IDbUserApiServiceClient: the public interfaces of 010 (same operations) are used; the internal copies that stood here are dropped.

    #region DbUserApiServiceClient

    internal class DbUserApiServiceClient : WebClient<IDbUserApiServiceAsyncClient>, IDbUserApiServiceAsyncClient,
        IDbUserApiServiceClient
    {
        public DbUserApiServiceClient(WebClientConfiguration config, ILog<DbUserApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns the client itself, so callers that reach the operations through the base
        /// class's typed Service property land in these same methods.
        /// </summary>
        public override IDbUserApiServiceAsyncClient Service => this;

        public Task<Response<GetCurrentDbUserResult>> GetCurrentDbUserAsync(GetCurrentDbUserInfoRequest request) =>
            _httpSender.PostAsync<Response<GetCurrentDbUserResult>>(request, "reports", "dbUser", "getCurrentDbUser");

        public Response<GetCurrentDbUserResult> GetCurrentDbUser(GetCurrentDbUserInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetCurrentDbUserResult>>(request, "reports", "dbUser", "getCurrentDbUser");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                // The bare throw rethrows the caught exception with its original stack trace, so
                // the log entry adds to the error rather than replacing it.
                throw;
            }
        }
    }

    #endregion

}
