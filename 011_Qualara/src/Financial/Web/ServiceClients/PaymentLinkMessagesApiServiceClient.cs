/*
 * Forwards the payment-link message operations of the financial service to an IHttpSender under
 * the names "financial" and "paymentLinkMessages". These read and update the message settings,
 * fetch pages of messages and retry sending. Each operation has an Async method that returns the
 * PostAsync task as is and a blocking method that calls Post, logs any exception as a warning and
 * rethrows it. Service returns the instance itself, so callers of either interface reach the same
 * object.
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
    /// One internal class implements both the async and the synchronous message-client interfaces.
    /// </summary>
    internal class PaymentLinkMessagesApiServiceClient : WebClient<IPaymentLinkMessagesApiServiceAsyncClient>, IPaymentLinkMessagesApiServiceAsyncClient, IPaymentLinkMessagesApiServiceClient
    {
        /// <summary>
        /// The WebClient base receives these dependencies and supplies the _httpSender and _log
        /// fields used below.
        /// </summary>
        public PaymentLinkMessagesApiServiceClient(WebClientConfiguration config, ILog<PaymentLinkMessagesApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// This class is itself the async client, so the base's Service resolves to this instance.
        /// </summary>
        public override IPaymentLinkMessagesApiServiceAsyncClient Service
        {
            get { return this; }
        }

        /// <summary>
        /// Even this settings read is sent with PostAsync. PaymentLinkMessagesSettings sits
        /// directly inside Response, without a GetResult wrapper.
        /// </summary>
        public Task<Response<PaymentLinkMessagesSettings>> GetPaymentLinkMessageSettingsAsync(GetPaymentLinkMessageSettingsRequest request)
        {
            var t = _httpSender.PostAsync<Response<PaymentLinkMessagesSettings>>(request, "financial", "paymentLinkMessages", "getPaymentLinkMessageSettings");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Blocking settings read. Exceptions are logged as warnings and then rethrown with their
        /// trace preserved.
        /// </summary>
        public Response<PaymentLinkMessagesSettings> GetPaymentLinkMessageSettings(GetPaymentLinkMessageSettingsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<PaymentLinkMessagesSettings>>(request, "financial", "paymentLinkMessages", "getPaymentLinkMessageSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paging details travel inside the request object, and the result is a page type wrapped
        /// in Response.
        /// </summary>
        public Task<Response<PaymentLinkMessagesPageResult>> GetPaymentLinkMessagesPageAsync(GetPaymentLinkMessagesPageRequest request)
        {
            var t = _httpSender.PostAsync<Response<PaymentLinkMessagesPageResult>>(request, "financial", "paymentLinkMessages", "getPaymentLinkMessagesPage");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Synchronous page fetch with the same log-then-rethrow handling.
        /// </summary>
        public Response<PaymentLinkMessagesPageResult> GetPaymentLinkMessagesPage(GetPaymentLinkMessagesPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<PaymentLinkMessagesPageResult>>(request, "financial", "paymentLinkMessages", "getPaymentLinkMessagesPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The response is typed with Unit, so a caller learns the outcome only from the Response
        /// wrapper and gets no payload.
        /// </summary>
        public Task<Response<Unit>> RetrySendingPaymentLinkMessagesAsync(RetrySendingPaymentLinkMessagesCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "financial", "paymentLinkMessages", "retrySendingPaymentLinkMessages");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Blocking retry. Whatever Post throws is logged before it propagates to the caller.
        /// </summary>
        public Response<Unit> RetrySendingPaymentLinkMessages(RetrySendingPaymentLinkMessagesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "paymentLinkMessages", "retrySendingPaymentLinkMessages");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Like the retry command, this returns Response of Unit, so no updated settings come back.
        /// Call GetPaymentLinkMessageSettings afterwards to read them.
        /// </summary>
        public Task<Response<Unit>> UpdatePaymentLinkMessageSettingsAsync(UpdatePaymentLinkMessageSettingsCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "financial", "paymentLinkMessages", "updatePaymentLinkMessageSettings");
            t.ConfigureAwait(false);
            return t;
        }

        /// <summary>
        /// Synchronous settings update. Any exception is logged as a warning and then rethrown.
        /// </summary>
        public Response<Unit> UpdatePaymentLinkMessageSettings(UpdatePaymentLinkMessageSettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "financial", "paymentLinkMessages", "updatePaymentLinkMessageSettings");
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace rather than starting a new one here.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
