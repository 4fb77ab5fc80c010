/*
 * Gives callers the Vipps e-payment operations, from creating, capturing and cancelling a payment
 * to refunds and lookups, as async and blocking pairs. Each pair POSTs through the inherited HTTP
 * sender under "payments", "vippsEPayment" and the operation name. The async member of a pair
 * returns the sender's task directly. The blocking member wraps the same call in a try/catch that
 * logs the exception at warning level and rethrows it. No ordering between operations is enforced
 * here, each call is independent, and the class holds no state of its own.
 */
#nullable enable

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Qualara.Payments.Web.ServiceClients
{
    internal class VippsEPaymentApiServiceClient
        : WebClient<IVippsEPaymentApiServiceAsyncClient>
        , IVippsEPaymentApiServiceAsyncClient
        , IVippsEPaymentApiServiceClient
    {
        /// <summary>
        /// The base class receives all three dependencies and supplies _log and _httpSender to the
        /// methods below.
        /// </summary>
        public VippsEPaymentApiServiceClient(WebClientConfiguration config, ILog<VippsEPaymentApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Points the base class's Service member at this instance, so its async view is made up of
        /// this class's own methods.
        /// </summary>
        public override IVippsEPaymentApiServiceAsyncClient Service => this;

        public Task<Response<CancelVippsEPaymentResult>> CancelVippsEPaymentAsync(CancelVippsEPaymentCommand command)
        {
            // The task is returned unawaited, so any fault stays in it for the caller to observe
            // and is not logged here.
            return _httpSender.PostAsync<Response<CancelVippsEPaymentResult>>(command, "payments", "vippsEPayment", "cancelVippsEPayment");
        }

        public Response<CancelVippsEPaymentResult> CancelVippsEPayment(CancelVippsEPaymentCommand command)
        {
            try
            {
                // The command is handed to the sender as given, and this class checks nothing
                // about it.
                return _httpSender.Post<Response<CancelVippsEPaymentResult>>(command, "payments", "vippsEPayment", "cancelVippsEPayment");
            }
            catch (Exception ex)
            {
                // Warn with ex.ToString() records the exception type, message and stack. The bare
                // throw then rethrows the same exception with its stack intact, so callers still
                // see the failure.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<CaptureVippsEPaymentResult>> CaptureVippsEPaymentAsync(CaptureVippsEPaymentCommand command)
        {
            return _httpSender.PostAsync<Response<CaptureVippsEPaymentResult>>(command, "payments", "vippsEPayment", "captureVippsEPayment");
        }

        public Response<CaptureVippsEPaymentResult> CaptureVippsEPayment(CaptureVippsEPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CaptureVippsEPaymentResult>>(command, "payments", "vippsEPayment", "captureVippsEPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<CreateVippsEPaymentResult>> CreateVippsEPaymentAsync(CreateVippsEPaymentCommand command)
        {
            return _httpSender.PostAsync<Response<CreateVippsEPaymentResult>>(command, "payments", "vippsEPayment", "createVippsEPayment");
        }

        public Response<CreateVippsEPaymentResult> CreateVippsEPayment(CreateVippsEPaymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateVippsEPaymentResult>>(command, "payments", "vippsEPayment", "createVippsEPayment");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetResult<IList<VippsEPaymentEventLogEntry>>>> GetVippsEPaymentEventLogEntriesAsync(GetVippsEPaymentEventLogEntriesRequest request)
        {
            // The entries come back as one GetResult wrapping an IList, unlike the GetListResult
            // replies used by the agreement and Stripe terminal clients.
            return _httpSender.PostAsync<Response<GetResult<IList<VippsEPaymentEventLogEntry>>>>(request, "payments", "vippsEPayment", "getVippsEPaymentEventLogEntries");
        }

        public Response<GetResult<IList<VippsEPaymentEventLogEntry>>> GetVippsEPaymentEventLogEntries(GetVippsEPaymentEventLogEntriesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<IList<VippsEPaymentEventLogEntry>>>>(request, "payments", "vippsEPayment", "getVippsEPaymentEventLogEntries");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<List<KeyedResult<int, VippsEPayment>>>> GetVippsEPaymentsByIdsAsync(GetVippsEPaymentsByIdsRequest request)
        {
            // The reply is a List of KeyedResult<int, VippsEPayment>, so each entry pairs an int
            // key with a VippsEPayment rather than forming a bare list of payments.
            return _httpSender.PostAsync<Response<List<KeyedResult<int, VippsEPayment>>>>(request, "payments", "vippsEPayment", "getVippsEPaymentsByIds");
        }

        public Response<List<KeyedResult<int, VippsEPayment>>> GetVippsEPaymentsByIds(GetVippsEPaymentsByIdsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<int, VippsEPayment>>>>(request, "payments", "vippsEPayment", "getVippsEPaymentsByIds");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<RegisterVippsEPaynmentRefundResult>> RegisterVippsEPaymentRefundAsync(RegisterVippsEPaymentRefundCommand command)
        {
            // Refund registration returns its own result type, RegisterVippsEPaynmentRefundResult,
            // inside the Response envelope.
            return _httpSender.PostAsync<Response<RegisterVippsEPaynmentRefundResult>>(command, "payments", "vippsEPayment", "registerVippsEPaymentRefund");
        }

        public Response<RegisterVippsEPaynmentRefundResult> RegisterVippsEPaymentRefund(RegisterVippsEPaymentRefundCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RegisterVippsEPaynmentRefundResult>>(command, "payments", "vippsEPayment", "registerVippsEPaymentRefund");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
