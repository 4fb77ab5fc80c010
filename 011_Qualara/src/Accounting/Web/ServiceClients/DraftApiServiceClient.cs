/*
 * Exposes the accounting draft operations as a remote client. Each operation has an asynchronous
 * method and a blocking twin, and both post a request or command object along the segments
 * "accounting", "draft" and an operation name. The constructor hands configuration, a typed logger
 * and the HTTP sender to the WebClient base, and every method then goes through the inherited
 * _httpSender and _log. Asynchronous methods return the sender's task directly, so failures reach
 * the caller through that task and are not logged here. Synchronous methods log any exception at
 * warning level and rethrow it unchanged.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using Unit = Qualara.Core.Contract.Api.Response.Result.Unit;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One object serves as the asynchronous interface, the synchronous interface and the WebClient
    /// specialization, so all three views share the same sender, logger and configuration.
    /// </summary>
    internal class DraftApiServiceClient : WebClient<IDraftApiServiceAsyncClient>, IDraftApiServiceAsyncClient, IDraftApiServiceClient
    {
        /// <summary>
        /// Adds no state of its own; the three dependencies go straight to the base, which is where
        /// the _httpSender and _log used by every method below come from.
        /// </summary>
        public DraftApiServiceClient(WebClientConfiguration config, ILog<DraftApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns the client itself, because this class already implements the asynchronous
        /// interface; code that asks the base for its service gets these same methods and the same
        /// sender.
        /// </summary>
        public override IDraftApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Posts the request under the checkDraftExists operation name and returns the sender's
        /// task as it is, a pattern every Async method here repeats with its own name and result
        /// type; nothing in this method awaits, logs or wraps errors.
        /// </summary>
        public Task<Response<bool>> CheckDraftExistsAsync(CheckDraftExistsRequest request)
        {
            var result = _httpSender.PostAsync<Response<bool>>(request, "accounting", "draft", "checkDraftExists");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking twin of CheckDraftExistsAsync with the same segments and result type, so both
        /// forms reach the same remote operation.
        /// </summary>
        public Response<bool> CheckDraftExists(CheckDraftExistsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "accounting", "draft", "checkDraftExists");
            }
            catch (System.Exception ex)
            {
                // ex.ToString() puts the exception type, message, inner exceptions and stack trace
                // into one warning, so the failure is recorded here even if the caller handles it
                // silently.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace; writing
                // throw ex would reset the trace to this method.
                throw;
            }
        }

        /// <summary>
        /// The result is a Response&lt;int&gt;; what the number stands for is decided by the remote
        /// endpoint, and this client passes it through unchanged.
        /// </summary>
        public Task<Response<int>> CreateDraftAsync(CreateDraftCommand command)
        {
            var result = _httpSender.PostAsync<Response<int>>(command, "accounting", "draft", "createDraft");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Like every synchronous method here, the try block exists only so the exception can be
        /// logged before it propagates; no error is swallowed or turned into a response.
        /// </summary>
        public Response<int> CreateDraft(CreateDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "accounting", "draft", "createDraft");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Callers read the outcome from the DeleteResultCode inside the response; this method adds
        /// no interpretation of it and only the sender's own exceptions escape.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteAccountingDraftAsync(DeleteAccountingDraftCommand command)
        {
            var result = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "accounting", "draft", "deleteAccountingDraft");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<DeleteResultCode> DeleteAccountingDraft(DeleteAccountingDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "accounting", "draft", "deleteAccountingDraft");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The full namespace on EntityUsage pins the type to Qualara.Core.Contract.Api even if
        /// another imported namespace declares the same name; the sync twin below uses the
        /// identical spelling, so both must change together.
        /// </summary>
        public Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<AccountingDraftUsageKind>>>> GetAccountingDraftUsageAsync(GetAccountingDraftUsageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<AccountingDraftUsageKind>>>>(request, "accounting", "draft", "getAccountingDraftUsage");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<AccountingDraftUsageKind>>> GetAccountingDraftUsage(GetAccountingDraftUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<AccountingDraftUsageKind>>>>(request, "accounting", "draft", "getAccountingDraftUsage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Posted under the "draft" segment like every other operation in this client, even though
        /// the result type describes account movements.
        /// </summary>
        public Task<Response<GetAccountsMovementsResult>> GetAccountsMovementsAsync(GetAccountsMovementsRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetAccountsMovementsResult>>(request, "accounting", "draft", "getAccountsMovements");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetAccountsMovementsResult> GetAccountsMovements(GetAccountsMovementsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetAccountsMovementsResult>>(request, "accounting", "draft", "getAccountsMovements");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Descriptor, full-draft and info list operations differ only in element type, request
        /// type and operation name; the transport path is identical.
        /// </summary>
        public Task<Response<IList<EntityDescriptor>>> GetAllDraftDescriptorsAsync(GetAllDraftDescriptorsRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<EntityDescriptor>>>(request, "accounting", "draft", "getAllDraftDescriptors");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IList<EntityDescriptor>> GetAllDraftDescriptors(GetAllDraftDescriptorsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<EntityDescriptor>>>(request, "accounting", "draft", "getAllDraftDescriptors");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a Response wrapping an IList of Draft, so the list itself is reached through the
        /// Response envelope rather than directly.
        /// </summary>
        public Task<Response<IList<Draft>>> GetAllDraftsAsync(GetAllDraftsRequest request)
        {
            var result = _httpSender.PostAsync<Response<IList<Draft>>>(request, "accounting", "draft", "getAllDrafts");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IList<Draft>> GetAllDrafts(GetAllDraftsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Draft>>>(request, "accounting", "draft", "getAllDrafts");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Declared with IReadOnlyList, unlike the IList of the two list methods above, so callers
        /// cannot add to or remove from this result through the declared type.
        /// </summary>
        public Task<Response<IReadOnlyList<DraftInfo>>> GetAllDraftsInfoAsync(GetAllDraftsInfoRequest request)
        {
            var result = _httpSender.PostAsync<Response<IReadOnlyList<DraftInfo>>>(request, "accounting", "draft", "getAllDraftsInfo");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<IReadOnlyList<DraftInfo>> GetAllDraftsInfo(GetAllDraftsInfoRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<DraftInfo>>>(request, "accounting", "draft", "getAllDraftsInfo");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Uses ResponseList as the envelope rather than a Response around a list, so callers
        /// handle a different wrapper type for this operation than for the other list methods.
        /// </summary>
        public Task<ResponseList<AccountingAppendixNumberRangeModel>> GetAppendixNumberRangesForDraftAsync(GetAppendixNumberRangesForDraftRequest request)
        {
            var result = _httpSender.PostAsync<ResponseList<AccountingAppendixNumberRangeModel>>(request, "accounting", "draft", "getAppendixNumberRangesForDraft");
            result.ConfigureAwait(false);
            return result;
        }

        public ResponseList<AccountingAppendixNumberRangeModel> GetAppendixNumberRangesForDraft(GetAppendixNumberRangesForDraftRequest request)
        {
            try
            {
                return _httpSender.Post<ResponseList<AccountingAppendixNumberRangeModel>>(request, "accounting", "draft", "getAppendixNumberRangesForDraft");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetches one draft wrapped in GetResult inside Response; GetDraftByIdentifier returns the
        /// same shape through a different operation name.
        /// </summary>
        public Task<Response<GetResult<Draft>>> GetDraftAsync(GetDraftRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<Draft>>>(request, "accounting", "draft", "getDraft");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<Draft>> GetDraft(GetDraftRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Draft>>>(request, "accounting", "draft", "getDraft");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// One page of audit log entries per call; any paging values travel inside the request
        /// object and are not inspected here.
        /// </summary>
        public Task<Response<GetAuditLogPageResult>> GetDraftAuditLogsPageAsync(GetDraftAuditLogsPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetAuditLogPageResult>>(request, "accounting", "draft", "getDraftAuditLogsPage");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetAuditLogPageResult> GetDraftAuditLogsPage(GetDraftAuditLogsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetAuditLogPageResult>>(request, "accounting", "draft", "getDraftAuditLogsPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Shares its result type with GetDraftAsync, so only the request type and the operation
        /// name tell the two lookups apart.
        /// </summary>
        public Task<Response<GetResult<Draft>>> GetDraftByIdentifierAsync(GetDraftByIdentifierRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<Draft>>>(request, "accounting", "draft", "getDraftByIdentifier");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<Draft>> GetDraftByIdentifier(GetDraftByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Draft>>>(request, "accounting", "draft", "getDraftByIdentifier");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This operation and the pending variant below return the same
        /// DraftEntriesBookingRequisition shape and differ only in request type and operation name.
        /// </summary>
        public Task<Response<GetResult<DraftEntriesBookingRequisition>>> GetDraftEntriesBookingRequisitionAsync(GetDraftEntriesBookingRequisitionRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<DraftEntriesBookingRequisition>>>(request, "accounting", "draft", "getDraftEntriesBookingRequisition");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<DraftEntriesBookingRequisition>> GetDraftEntriesBookingRequisition(GetDraftEntriesBookingRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<DraftEntriesBookingRequisition>>>(request, "accounting", "draft", "getDraftEntriesBookingRequisition");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The validation result is looked up through a requisition, and the GetResult wrapper is
        /// passed back untouched for the caller to unpack.
        /// </summary>
        public Task<Response<GetResult<DraftValidationRequisitionResult>>> GetDraftValidationResultByRequisitionAsync(GetDraftValidationResultByRequisitionRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<DraftValidationRequisitionResult>>>(request, "accounting", "draft", "getDraftValidationResultByRequisition");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<DraftValidationRequisitionResult>> GetDraftValidationResultByRequisition(GetDraftValidationResultByRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<DraftValidationRequisitionResult>>>(request, "accounting", "draft", "getDraftValidationResultByRequisition");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Requests the next appendix number from the remote side; this client computes nothing and
        /// caches nothing, so each call is a fresh request.
        /// </summary>
        public Task<Response<NextAccountingAppendixNumberResult>> GetNextAppendixNumberAsync(GetNextAppendixNumberRequest request)
        {
            var result = _httpSender.PostAsync<Response<NextAccountingAppendixNumberResult>>(request, "accounting", "draft", "getNextAppendixNumber");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<NextAccountingAppendixNumberResult> GetNextAppendixNumber(GetNextAppendixNumberRequest request)
        {
            try
            {
                return _httpSender.Post<Response<NextAccountingAppendixNumberResult>>(request, "accounting", "draft", "getNextAppendixNumber");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Same result type as GetDraftEntriesBookingRequisitionAsync; the separate operation name
        /// is the only thing that selects the pending lookup.
        /// </summary>
        public Task<Response<GetResult<DraftEntriesBookingRequisition>>> GetPendingDraftEntriesBookingRequisitionAsync(GetPendingDraftEntriesBookingRequisitionRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<DraftEntriesBookingRequisition>>>(request, "accounting", "draft", "getPendingDraftEntriesBookingRequisition");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetResult<DraftEntriesBookingRequisition>> GetPendingDraftEntriesBookingRequisition(GetPendingDraftEntriesBookingRequisitionRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<DraftEntriesBookingRequisition>>>(request, "accounting", "draft", "getPendingDraftEntriesBookingRequisition");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sends a command object rather than a request; the serialization path is the same, and
        /// the StartDraftBookingResult is returned as the sender produced it.
        /// </summary>
        public Task<Response<StartDraftBookingResult>> StartDraftBookingAsync(StartDraftBookingCommand command)
        {
            var result = _httpSender.PostAsync<Response<StartDraftBookingResult>>(command, "accounting", "draft", "startDraftBooking");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<StartDraftBookingResult> StartDraftBooking(StartDraftBookingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<StartDraftBookingResult>>(command, "accounting", "draft", "startDraftBooking");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Response&lt;Unit&gt; carries no value, so a caller learns the outcome only from the
        /// Response itself or from an exception thrown by the sender.
        /// </summary>
        public Task<Response<Unit>> UpdateDraftAsync(UpdateDraftCommand command)
        {
            var result = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "draft", "updateDraft");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocking form of the update; on failure the warning is logged first, and then the same
        /// exception reaches the caller.
        /// </summary>
        public Response<Unit> UpdateDraft(UpdateDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "accounting", "draft", "updateDraft");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Validation is sent as a command like booking and update, and its result arrives in a
        /// Response like the others.
        /// </summary>
        public Task<Response<ValidateDraftForBookingResult>> ValidateDraftForBookingAsync(ValidateDraftForBookingCommand command)
        {
            var result = _httpSender.PostAsync<Response<ValidateDraftForBookingResult>>(command, "accounting", "draft", "validateDraftForBooking");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Last synchronous twin; it keeps the shared shape of one Post call with the same segments
        /// as its async form, a warning log on failure and a bare rethrow.
        /// </summary>
        public Response<ValidateDraftForBookingResult> ValidateDraftForBooking(ValidateDraftForBookingCommand command)
        {
            try
            {
                return _httpSender.Post<Response<ValidateDraftForBookingResult>>(command, "accounting", "draft", "validateDraftForBooking");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
