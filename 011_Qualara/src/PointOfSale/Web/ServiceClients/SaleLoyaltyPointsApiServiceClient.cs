/*
 * Calls the point-of-sale loyalty points payment endpoints over HTTP, creating or discarding a
 * points payment, and gives each operation both a blocking form and a task-returning form. One
 * instance implements both the async and the sync interface, and Service returns that same
 * instance for the WebClient base. Every call goes through the shared IHttpSender with the
 * segments pos, saleLoyaltyPoints and the operation name, and returns the typed Response the
 * sender produces. The blocking forms log any exception as a warning before rethrowing it; the
 * async forms add no handling.
 */
using QualaraSaleLoyaltyPointsApi = Qualara.PointOfSale.Web.ServiceClients.ISaleLoyaltyPointsApiServiceClient;
using QualaraSaleLoyaltyPointsApiAsync = Qualara.PointOfSale.Web.ServiceClients.ISaleLoyaltyPointsApiServiceAsyncClient;

using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    internal class SaleLoyaltyPointsApiServiceClient : WebClient<QualaraSaleLoyaltyPointsApiAsync>, QualaraSaleLoyaltyPointsApiAsync, QualaraSaleLoyaltyPointsApi
    {
        public SaleLoyaltyPointsApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, ILog<SaleLoyaltyPointsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override QualaraSaleLoyaltyPointsApiAsync Service
        {
            get
            {
                return this;
            }
        }

        public Task<Response<CreateLoyaltyPointsPaymentResultCode>> CreateLoyaltyPointsPaymentAsync(CreateLoyaltyPointsPaymentCommand command)
        {
            var result = _httpSender.PostAsync<Response<CreateLoyaltyPointsPaymentResultCode>>(command, "pos", "saleLoyaltyPoints", "createLoyaltyPointsPayment");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<CreateLoyaltyPointsPaymentResultCode> CreateLoyaltyPointsPayment(CreateLoyaltyPointsPaymentCommand command)
        {
            try
            {
                // ex.ToString() logs the message, the stack trace and any inner exceptions. The
                // bare throw then rethrows the original exception with its stack intact, so
                // callers see the same failure they would see without the catch.
                return _httpSender.Post<Response<CreateLoyaltyPointsPaymentResultCode>>(command, "pos", "saleLoyaltyPoints", "createLoyaltyPointsPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<DiscardLoyaltyPointsPaymentResultCode>> DiscardLoyaltyPointsPaymentAsync(DiscardLoyaltyPointsPaymentCommand command)
        {
            // The method is not async, so no state machine wraps the call, and the task the caller
            // awaits is the sender's own task.
            var result = _httpSender.PostAsync<Response<DiscardLoyaltyPointsPaymentResultCode>>(command, "pos", "saleLoyaltyPoints", "discardLoyaltyPointsPayment");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<DiscardLoyaltyPointsPaymentResultCode> DiscardLoyaltyPointsPayment(DiscardLoyaltyPointsPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DiscardLoyaltyPointsPaymentResultCode>>(command, "pos", "saleLoyaltyPoints", "discardLoyaltyPointsPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
