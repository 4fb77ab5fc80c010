/*
 * Sends point-of-sale card reader operations to a remote HTTP API through the injected
 * IHttpSender. Each operation comes as a pair: an async method that returns the sender's pending
 * task, and a blocking method that posts the same argument and waits for the reply. Both methods
 * of a pair use the same three path segments: "pos", "cardReader" and the operation's name in
 * camel case. The reply is typed as a Response wrapper around the payload named in the method's
 * signature. Only the blocking methods catch exceptions, and they log each one as a warning before
 * rethrowing it. The class declares no fields; the sender and logger are inherited from the
 * WebClient base.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// One object implements both the async and the blocking client interfaces, so code injected
    /// with either contract reaches the same endpoints through this instance.
    /// </summary>
    internal class CardReaderApiServiceClient : WebClient<ICardReaderApiServiceAsyncClient>, ICardReaderApiServiceAsyncClient, ICardReaderApiServiceClient
    {

        /// <summary>
        /// All three dependencies go straight to the base constructor, which supplies the
        /// _httpSender and _log members used by every method below.
        /// </summary>
        public CardReaderApiServiceClient(WebClientConfiguration config, ILog<CardReaderApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// The base class gets its async service contract from this property, and returning this
        /// makes that contract the methods declared in this class.
        /// </summary>
        public override ICardReaderApiServiceAsyncClient Service => this;
    
        #region AddSettlementCardReaderStatusEntry

        /// <summary>
        /// The task is returned without being awaited, so a failure surfaces only when the caller
        /// awaits it, and it is not logged here the way the blocking twin logs it.
        /// </summary>
        public Task<Response<Unit>> AddSettlementCardReaderStatusEntryAsync(AddSettlementCardReaderStatusEntryCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "addSettlementCardReaderStatusEntry");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// The endpoint segments must stay identical to the async twin's, because both methods
        /// address the same server operation; renaming one without the other splits the pair.
        /// </summary>
        public Response<Unit> AddSettlementCardReaderStatusEntry(AddSettlementCardReaderStatusEntryCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "addSettlementCardReaderStatusEntry");
            }
            catch (Exception ex)
            {
                // ex.ToString() writes the exception type, message, stack trace and any inner
                // exceptions, so the warning holds the full failure detail.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace; writing
                // throw ex would reset the trace to this frame.
                throw;
            }
        }

        #endregion

        #region CancelCardReaderOperation

        /// <summary>
        /// Response&lt;Unit&gt; carries no payload, so the caller can tell success from failure
        /// only through the Response wrapper itself or an exception from the task.
        /// </summary>
        public Task<Response<Unit>> CancelCardReaderOperationAsync(CancelCardReaderOperationCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "cancelCardReaderOperation");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocks the calling thread until the sender returns; exceptions are logged and rethrown,
        /// never swallowed, so callers still need their own handling.
        /// </summary>
        public Response<Unit> CancelCardReaderOperation(CancelCardReaderOperationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "cancelCardReaderOperation");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region CancelLatestCardTransaction

        /// <summary>
        /// This call expects a CancelLatestCardTransactionResult rather than Unit. The generic
        /// argument given to PostAsync fixes the reply type, so it must match the declared return
        /// type.
        /// </summary>
        public Task<Response<CancelLatestCardTransactionResult>> CancelLatestCardTransactionAsync(CancelLatestCardTransactionCommand command)
        {
            var task = _httpSender.PostAsync<Response<CancelLatestCardTransactionResult>>(command, "pos", "cardReader", "cancelLatestCardTransaction");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Posts to the same cancelLatestCardTransaction segment as the async method and returns
        /// the typed result directly once the call completes.
        /// </summary>
        public Response<CancelLatestCardTransactionResult> CancelLatestCardTransaction(CancelLatestCardTransactionCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CancelLatestCardTransactionResult>>(command, "pos", "cardReader", "cancelLatestCardTransaction");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region CompleteCardReaderOperation

        /// <summary>
        /// Posts the completion command and hands back the task. The caller must await it to
        /// observe the reply or any failure.
        /// </summary>
        public Task<Response<Unit>> CompleteCardReaderOperationAsync(CompleteCardReaderOperationCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "completeCardReaderOperation");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// The blocking completion call keeps the try/catch shape of every other blocking method
        /// here: the exception is logged as a warning and rethrown unchanged.
        /// </summary>
        public Response<Unit> CompleteCardReaderOperation(CompleteCardReaderOperationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "completeCardReaderOperation");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region ConfirmAbortCardReaderOperation

        /// <summary>
        /// Confirming an abort is its own endpoint, distinct from requestAbortCardReaderOperation,
        /// and each has its own pair of methods.
        /// </summary>
        public Task<Response<Unit>> ConfirmAbortCardReaderOperationAsync(ConfirmAbortCardReaderOperationCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "confirmAbortCardReaderOperation");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Same segments as ConfirmAbortCardReaderOperationAsync; a mismatch between the two would
        /// send sync and async callers to different operations.
        /// </summary>
        public Response<Unit> ConfirmAbortCardReaderOperation(ConfirmAbortCardReaderOperationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "confirmAbortCardReaderOperation");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region GetCardReaderOperationByIdentifier

        /// <summary>
        /// Although it only reads data, this goes out as a POST with the request object as the
        /// body, like every call in this class. GetResult wraps the single CardReaderOperation.
        /// </summary>
        public Task<Response<GetResult<CardReaderOperation>>> GetCardReaderOperationByIdentifierAsync(GetCardReaderOperationByIdentifierRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<CardReaderOperation>>>(request, "pos", "cardReader", "getCardReaderOperationByIdentifier");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Returns the wrapped lookup result once the call completes; a thrown exception is logged
        /// here before it reaches the caller.
        /// </summary>
        public Response<GetResult<CardReaderOperation>> GetCardReaderOperationByIdentifier(GetCardReaderOperationByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CardReaderOperation>>>(request, "pos", "cardReader", "getCardReaderOperationByIdentifier");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region GetCardReaderOperations

        /// <summary>
        /// The reply type is written with full namespaces: a list of KeyedResult entries, each
        /// pairing an int key with a CardReaderOperation.
        /// </summary>
        public Task<Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, CardReaderOperation>>>> GetCardReaderOperationsAsync(GetCardReaderOperationsRequest request)
        {
            var task = _httpSender.PostAsync<Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, CardReaderOperation>>>>(request, "pos", "cardReader", "getCardReaderOperations");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// The type argument must repeat the exact list type of the async method, or the two
        /// methods would expect differently shaped replies from the same endpoint.
        /// </summary>
        public Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, CardReaderOperation>>> GetCardReaderOperations(GetCardReaderOperationsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, CardReaderOperation>>>>(request, "pos", "cardReader", "getCardReaderOperations");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region NotifySettlementCardReaderFlowCompleted

        /// <summary>
        /// Flow completion and flow failure go to separate endpoints whose paths differ only in the
        /// last segment.
        /// </summary>
        public Task<Response<Unit>> NotifySettlementCardReaderFlowCompletedAsync(NotifySettlementCardReaderFlowCompletedCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "notifySettlementCardReaderFlowCompleted");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking form of the completion notice. It adds no checks on the command before posting
        /// it.
        /// </summary>
        public Response<Unit> NotifySettlementCardReaderFlowCompleted(NotifySettlementCardReaderFlowCompletedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "notifySettlementCardReaderFlowCompleted");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region NotifySettlementCardReaderFlowFailed

        /// <summary>
        /// Reports a failed settlement flow. The task is returned as-is, so its outcome and
        /// exceptions belong to the caller.
        /// </summary>
        public Task<Response<Unit>> NotifySettlementCardReaderFlowFailedAsync(NotifySettlementCardReaderFlowFailedCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "notifySettlementCardReaderFlowFailed");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Mirrors NotifySettlementCardReaderFlowFailedAsync on the same endpoint, adding a warning
        /// log when the sender throws.
        /// </summary>
        public Response<Unit> NotifySettlementCardReaderFlowFailed(NotifySettlementCardReaderFlowFailedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "notifySettlementCardReaderFlowFailed");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region ProcessCardSignatureCheckResult

        /// <summary>
        /// Submits a signature check result. Like the other commands here, it expects only a
        /// Response&lt;Unit&gt; acknowledgement.
        /// </summary>
        public Task<Response<Unit>> ProcessCardSignatureCheckResultAsync(ProcessCardSignatureCheckResultCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "processCardSignatureCheckResult");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// The blocking twin uses the processCardSignatureCheckResult segment; keep it in step with
        /// the async method when either changes.
        /// </summary>
        public Response<Unit> ProcessCardSignatureCheckResult(ProcessCardSignatureCheckResultCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "processCardSignatureCheckResult");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region RegisterCardReaderOperationFailed

        /// <summary>
        /// Unlike most commands here, registering a failure returns a
        /// RegisterCardReaderOperationFailedResult payload instead of Unit.
        /// </summary>
        public Task<Response<RegisterCardReaderOperationFailedResult>> RegisterCardReaderOperationFailedAsync(RegisterCardReaderOperationFailedCommand command)
        {
            var task = _httpSender.PostAsync<Response<RegisterCardReaderOperationFailedResult>>(command, "pos", "cardReader", "registerCardReaderOperationFailed");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Returns the typed failure result once the call completes; the logged exception text
        /// comes from ex.ToString().
        /// </summary>
        public Response<RegisterCardReaderOperationFailedResult> RegisterCardReaderOperationFailed(RegisterCardReaderOperationFailedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<RegisterCardReaderOperationFailedResult>>(command, "pos", "cardReader", "registerCardReaderOperationFailed");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region ReprintReceipt

        /// <summary>
        /// The receipt reprint is routed through the card reader endpoints, under the same "pos"
        /// and "cardReader" segments.
        /// </summary>
        public Task<Response<Unit>> ReprintReceiptAsync(ReprintReceiptCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "reprintReceipt");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Waits for the reprint reply. The caller sees the same exception the sender threw, after
        /// it has been logged.
        /// </summary>
        public Response<Unit> ReprintReceipt(ReprintReceiptCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "reprintReceipt");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region RequestAbortCardReaderOperation

        /// <summary>
        /// Requesting an abort is a separate call from confirming one, and the two use different
        /// command types.
        /// </summary>
        public Task<Response<Unit>> RequestAbortCardReaderOperationAsync(RequestAbortCardReaderOperationCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "requestAbortCardReaderOperation");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking abort request, with the same log-and-rethrow handling as the other blocking
        /// methods.
        /// </summary>
        public Response<Unit> RequestAbortCardReaderOperation(RequestAbortCardReaderOperationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "requestAbortCardReaderOperation");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region RequestCheckCardSignature

        /// <summary>
        /// Asks for a card signature check; the answer is not in this reply, which carries only
        /// Unit.
        /// </summary>
        public Task<Response<Unit>> RequestCheckCardSignatureAsync(RequestCheckCardSignatureCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "requestCheckCardSignature");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Blocking signature check request, posted to requestCheckCardSignature.
        /// </summary>
        public Response<Unit> RequestCheckCardSignature(RequestCheckCardSignatureCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "requestCheckCardSignature");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

        #region UpdateCardReaderOperationStatus

        /// <summary>
        /// Sends a status update for an operation and returns the pending task unchanged.
        /// </summary>
        public Task<Response<Unit>> UpdateCardReaderOperationStatusAsync(UpdateCardReaderOperationStatusCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "cardReader", "updateCardReaderOperationStatus");
            task.ConfigureAwait(false);

            return task;
        }

        /// <summary>
        /// Last blocking method; like the rest, it adds nothing to the sender's call except the
        /// warning log on failure.
        /// </summary>
        public Response<Unit> UpdateCardReaderOperationStatus(UpdateCardReaderOperationStatusCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "pos", "cardReader", "updateCardReaderOperationStatus");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        #endregion

    }
}
