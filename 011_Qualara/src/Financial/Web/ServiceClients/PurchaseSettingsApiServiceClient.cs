/*
 * Forwards the financial service's purchase-settings read and update to an IHttpSender under
 * "financial" and "purchaseSettings". Each has an Async form that returns the PostAsync task
 * unchanged and a blocking form that logs any exception as a warning before rethrowing it. The
 * instance serves as its own async Service.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// One internal class implements both the async and the synchronous purchase-settings
    /// interfaces.
    /// </summary>
    internal class PurchaseSettingsApiServiceClient : WebClient<IPurchaseSettingsApiServiceAsyncClient>, IPurchaseSettingsApiServiceAsyncClient, IPurchaseSettingsApiServiceClient
    {
        public PurchaseSettingsApiServiceClient(WebClientConfiguration config, ILog<PurchaseSettingsApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override IPurchaseSettingsApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// The settings are wrapped twice, in GetResult and then in Response, so callers unwrap
        /// both levels.
        /// </summary>
        public Task<Response<GetResult<PurchaseSettings>>> GetPurchaseSettingsAsync(GetPurchaseSettingsRequest request)
        {
            var t = _httpSender.PostAsync<Response<GetResult<PurchaseSettings>>>(request, "financial", "purchaseSettings", "getPurchaseSettings");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Blocking read. Any exception from Post is logged with its full text and then rethrown.
        /// </summary>
        public Response<GetResult<PurchaseSettings>> GetPurchaseSettings(GetPurchaseSettingsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<PurchaseSettings>>>(request, "financial", "purchaseSettings", "getPurchaseSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The response is typed with Unit, so an update returns only the Response outcome and not
        /// the saved settings.
        /// </summary>
        public Task<Response<Unit>> UpdatePurchaseSettingsAsync(UpdatePurchaseSettingsCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseSettings", "updatePurchaseSettings");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Synchronous update, with the same warning-then-rethrow handling as the read.
        /// </summary>
        public Response<Unit> UpdatePurchaseSettings(UpdatePurchaseSettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "purchaseSettings", "updatePurchaseSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
