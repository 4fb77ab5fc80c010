/*
 * Sends a single notification call to the security web API, through an async method and a blocking
 * method that post to "security", "securityEmail", "notifySendEmailRequisitionProcessed". The
 * blocking form logs any exception as a warning and rethrows it.
 */
using System;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    internal class SecurityEmailApiServiceClient :
        WebClient<ISecurityEmailApiServiceAsyncClient>,
        ISecurityEmailApiServiceAsyncClient,ISecurityEmailApiServiceClient
    {
        public SecurityEmailApiServiceClient(WebClientConfiguration config, ILog<SecurityEmailApiServiceClient> log, IHttpSender httpSender) :
            base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Returns itself, because the class implements its own async interface.
        /// </summary>
        public override ISecurityEmailApiServiceAsyncClient Service => this;
        /// <summary>
        /// Only the envelope comes back, since the payload is Unit.
        /// </summary>
        public Task<Response<Unit>> NotifySendEmailRequisitionProcessedAsync(NotifySendEmailRequisitionProcessedCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "security", "securityEmail", "notifySendEmailRequisitionProcessed");
            t.ConfigureAwait(false);
            return t;
        }
        /// <summary>
        /// A bare throw keeps the original exception and stack trace after the warning is logged.
        /// </summary>
        public Response<Unit> NotifySendEmailRequisitionProcessed(NotifySendEmailRequisitionProcessedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "securityEmail", "notifySendEmailRequisitionProcessed");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
