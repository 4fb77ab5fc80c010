/*
 * Exposes the remote SMS operations of the communication service as typed calls, each in an
 * asynchronous and a blocking form. Every method passes its request or command unchanged to the
 * inherited IHttpSender along with three route strings: "communication", "sms" and an operation
 * name. It then returns the typed Response that the sender produces. Blocking calls log any
 * exception as a warning and rethrow it. The asynchronous calls return the sender's task without
 * catching anything, so failures show up only when the caller awaits.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// ModuleInit registers this class under four service types. Service returns this instance, so
    /// calls made through the base class's Service reach these same methods.
    /// </summary>
    internal class SmsApiServiceClient : WebClient<ISmsApiServiceAsyncClient>, ISmsApiServiceAsyncClient, ISmsApiServiceClient
    {
        #region Constructors

        /// <summary>
        /// Stores nothing itself: configuration, the typed log and the sender go straight to the
        /// base class, which provides the _log and _httpSender used below.
        /// </summary>
        public SmsApiServiceClient(WebClientConfiguration config, ILog<SmsApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        #endregion


        #region Services

        /// <summary>
        /// Returns service proxies.
        /// </summary>
        public override ISmsApiServiceAsyncClient Service => this;

        #endregion


        #region ISmsApiServiceAsyncClient

        /// <summary>
        /// There is no try/catch here. An exception thrown while PostAsync starts propagates
        /// directly, and a faulted task is returned as it is for the caller to observe.
        /// </summary>
        public Task<Response<SmsMessageLogPageResult>> GetSmsLogPageAsync(GetSmsLogPageRequest request)
        {
            Task<Response<SmsMessageLogPageResult>> result = _httpSender.PostAsync<Response<SmsMessageLogPageResult>>(request, "communication", "sms", "getSmsLogPage");
            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Blocking twin of GetSmsLogPageAsync with the same route strings; both must be changed
        /// together if the endpoint name changes.
        /// </summary>
        public Response<SmsMessageLogPageResult> GetSmsLogPage(GetSmsLogPageRequest request)
        {
            Response<SmsMessageLogPageResult> result;
            try
            {
                result = _httpSender.Post<Response<SmsMessageLogPageResult>>(request, "communication", "sms", "getSmsLogPage");
            }
            catch (Exception ex)
            {
                // ex.ToString() writes the message, any inner exceptions and the stack trace into
                // one warning entry. The bare throw then rethrows the same exception with its
                // original stack.
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        public Task<Response<SmsStatusConfirmationKind>> RequestSmsStatusUpdatesAsync(RequestSmsStatusUpdatesCommand command)
        {
            Task<Response<SmsStatusConfirmationKind>> result = _httpSender.PostAsync<Response<SmsStatusConfirmationKind>>(command, "communication", "sms", "requestSmsStatusUpdates");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<SmsStatusConfirmationKind> RequestSmsStatusUpdates(RequestSmsStatusUpdatesCommand command)
        {
            Response<SmsStatusConfirmationKind> result;
            try
            {
                result = _httpSender.Post<Response<SmsStatusConfirmationKind>>(command, "communication", "sms", "requestSmsStatusUpdates");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// Resend and send share the result type SendSmsResult and differ only in the command type
        /// and the operation name.
        /// </summary>
        public Task<Response<SendSmsResult>> ResendSmsMessageAsync(ResendSmsMessageCommand command)
        {
            Task<Response<SendSmsResult>> result = _httpSender.PostAsync<Response<SendSmsResult>>(command, "communication", "sms", "resendSmsMessage");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<SendSmsResult> ResendSmsMessage(ResendSmsMessageCommand command)
        {
            Response<SendSmsResult> result;
            try
            {
                result = _httpSender.Post<Response<SendSmsResult>>(command, "communication", "sms", "resendSmsMessage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        public Task<Response<SendSmsResult>> SendSmsMessageAsync(SendSmsMessageCommand command)
        {
            Task<Response<SendSmsResult>> result = _httpSender.PostAsync<Response<SendSmsResult>>(command, "communication", "sms", "sendSmsMessage");
            result.ConfigureAwait(false);

            return result;
        }

        public Response<SendSmsResult> SendSmsMessage(SendSmsMessageCommand command)
        {
            Response<SendSmsResult> result;
            try
            {
                result = _httpSender.Post<Response<SendSmsResult>>(command, "communication", "sms", "sendSmsMessage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// Variant that sends to actors. It returns SendSmsOperationResult, not the SendSmsResult
        /// that SendSmsMessage and ResendSmsMessage return.
        /// </summary>
        public Task<Response<SendSmsOperationResult>> SendSmsMessageToActorsAsync(SendSmsMessageToActorsCommand command)
        {
            Task<Response<SendSmsOperationResult>> result = _httpSender.PostAsync<Response<SendSmsOperationResult>>(command, "communication", "sms", "sendSmsMessageToActors");
            result.ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Like every blocking method here, it returns the Response without looking at its content,
        /// so the caller must inspect whatever status the Response carries.
        /// </summary>
        public Response<SendSmsOperationResult> SendSmsMessageToActors(SendSmsMessageToActorsCommand command)
        {
            Response<SendSmsOperationResult> result;
            try
            {
                result = _httpSender.Post<Response<SendSmsOperationResult>>(command, "communication", "sms", "sendSmsMessageToActors");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

            return result;
        }
        #endregion
    }
}
