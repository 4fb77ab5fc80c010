/*
 * Client for the billwerkAccount operations of the payments service, with two methods for each
 * operation. The async method returns the sender's task directly. The blocking method makes the
 * same call with the same endpoint strings, so the two variants of an operation always reach the
 * same target. Both hand the request or command, plus "payments", "billwerkAccount" and an
 * operation name, to the _httpSender inherited from WebClient, and both type the reply as
 * Response<T>. Only the blocking methods catch exceptions: they log the exception as a warning
 * through the inherited _log and rethrow it. Failures in the async methods reach the caller
 * through the task without being logged here.
 */
using System;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Payments.Web.ServiceClients
{
    /// <summary>
    /// One object implements both the async and the sync client interfaces, so a single instance
    /// can serve either kind of caller.
    /// </summary>
    internal class BillwerkAccountApiServiceClient
        : WebClient<IBillwerkAccountApiServiceAsyncClient>,
        IBillwerkAccountApiServiceAsyncClient,
        IBillwerkAccountApiServiceClient
    {
        /// <summary>
        /// All three dependencies go straight to the base class, which supplies the _httpSender and
        /// _log fields used by every method below.
        /// </summary>
        public BillwerkAccountApiServiceClient(
            WebClientConfiguration config,
            ILog<BillwerkAccountApiServiceClient> log,
            IHttpSender httpSender
        )
            : base(config, log, httpSender) { }

        /// <summary>
        /// The base class is generic over the async interface and asks for a Service of that type;
        /// this class implements that interface itself, so it returns itself.
        /// </summary>
        public override IBillwerkAccountApiServiceAsyncClient Service => this;

        /// <summary>
        /// The reply carries a bool inside Response, so a caller must read both the response status
        /// and the flag.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<bool>
        > CheckBillwerkAccountApiKeySetAsync(CheckBillwerkAccountApiKeySetRequest request) =>
            _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<bool>>(
                request,
                "payments",
                "billwerkAccount",
                "checkBillwerkAccountApiKeySet"
            );

        /// <summary>
        /// Blocking twin of CheckBillwerkAccountApiKeySetAsync: the same request and endpoint, plus
        /// logging on failure.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<bool> CheckBillwerkAccountApiKeySet(
            CheckBillwerkAccountApiKeySetRequest request
        )
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(
                    request,
                    "payments",
                    "billwerkAccount",
                    "checkBillwerkAccountApiKeySet"
                );
            }
            catch (Exception exception)
            {
                // Exception.ToString includes the type, message, stack trace and inner exceptions,
                // so the warning keeps the full detail before the exception leaves this method.
                _log.Warn(exception.ToString());
                // A bare throw rethrows the same exception and keeps its original stack trace,
                // which "throw exception;" would reset to this line.
                throw;
            }
        }

        /// <summary>
        /// The Unit payload carries no data, so only the Response itself tells the caller whether
        /// clearing succeeded.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>
        > ClearSynchronizationDataAsync(ClearSynchronizationDataCommand command) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>
            >(
                command,
                "payments",
                "billwerkAccount",
                "clearSynchronizationData"
            );

        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> ClearSynchronizationData(
            ClearSynchronizationDataCommand command
        )
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.Unit
                    >
                >(command, "payments", "billwerkAccount", "clearSynchronizationData");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// GetBillwerkAccountResult is the only payload in this client that is not a bool or Unit.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<GetBillwerkAccountResult>
        > GetBillwerkAccountAsync(GetBillwerkAccountRequest request) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<GetBillwerkAccountResult>
            >(request, "payments", "billwerkAccount", "getBillwerkAccount");

        public Qualara.Core.Contract.Api.Response.Response<GetBillwerkAccountResult> GetBillwerkAccount(
            GetBillwerkAccountRequest request
        )
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<GetBillwerkAccountResult>
                >(request, "payments", "billwerkAccount", "getBillwerkAccount");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The command is sent as it is, with no check here, so any validation of the key happens
        /// at the receiving side.
        /// </summary>
        public System.Threading.Tasks.Task<
            Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>
        > SetBillwerkAccountApiKeyAsync(SetBillwerkAccountApiKeyCommand command) =>
            _httpSender.PostAsync<
                Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>
            >(
                command,
                "payments",
                "billwerkAccount",
                "setBillwerkAccountApiKey"
            );

        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> SetBillwerkAccountApiKey(
            SetBillwerkAccountApiKeyCommand command
        )
        {
            try
            {
                return _httpSender.Post<
                    Qualara.Core.Contract.Api.Response.Response<
                        Qualara.Core.Contract.Api.Response.Result.Unit
                    >
                >(command, "payments", "billwerkAccount", "setBillwerkAccountApiKey");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
