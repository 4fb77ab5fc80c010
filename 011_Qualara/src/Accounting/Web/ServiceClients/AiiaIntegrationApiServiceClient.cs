/*
 * Gives callers fifteen remote accounting-integration operations, each in a Task-returning form
 * and a blocking form. Both forms cast their argument to IRequest and post it through the HTTP
 * sender inherited from WebClient. The route is the same two leading segments for every call,
 * followed by the operation name. The blocking form runs the call inside a try block that writes
 * the exception text as a warning and rethrows it, while the async form returns the sender's task
 * unhandled. Query methods take request types and command methods take command types, but both
 * travel the same path, and the class keeps no state of its own.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Implementing both interfaces on one class lets the same object be handed to code that
    /// expects either the async or the blocking client.
    /// </summary>
    internal class AiiaIntegrationApiServiceClient
        : WebClient<IAiiaIntegrationApiServiceAsyncClient>,
            IAiiaIntegrationApiServiceAsyncClient,
            IAiiaIntegrationApiServiceClient
    {
        /// <summary>
        /// Configuration, logger and sender go to WebClient unchanged; the methods below reach the
        /// sender and logger only through the base class.
        /// </summary>
        public AiiaIntegrationApiServiceClient(
            WebClientConfiguration config,
            ILog<AiiaIntegrationApiServiceClient> log,
            IHttpSender httpSender
        )
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returns this instance, valid because the class implements the async interface that the
        /// base class is typed on.
        /// </summary>
        public override IAiiaIntegrationApiServiceAsyncClient Service => this;

        public Task<Response<bool>> CheckAiiaIntegrationSetAsync(CheckAiiaIntegrationSetRequest request)
        {
            // The payload is a bare bool wrapped in Response, not a GetResult like the lookups
            // further down.
            var response = _httpSender.PostAsync<Response<bool>>((IRequest)request, "accounting", "aiiaIntegration", "checkAiiaIntegrationSet");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<bool> CheckAiiaIntegrationSet(CheckAiiaIntegrationSetRequest request)
        {
            try
            {
                // Same route as the async form; keeping the operation name identical in both is
                // what makes the pair interchangeable.
                return _httpSender.Post<Response<bool>>((IRequest)request, "accounting", "aiiaIntegration", "checkAiiaIntegrationSet");
            }
            catch (System.Exception e)
            {
                // The warning is written before the rethrow, so a failed blocking call is logged
                // here even if the caller later catches the exception.
                _log.Warn(e.ToString());
                // A bare throw rethrows the original exception object with its stack trace intact
                // rather than starting a new trace here.
                throw;
            }
        }
        public Task<Response<CheckPendingAiiaTransactionsLoadingResult>> CheckPendingAiiaTransactionsLoadingAsync(CheckPendingAiiaTransactionsLoadingRequest request)
        {
            // Returns a dedicated result type directly inside Response, with no GetResult wrapper.
            var response = _httpSender.PostAsync<Response<CheckPendingAiiaTransactionsLoadingResult>>((IRequest)request, "accounting", "aiiaIntegration", "checkPendingAiiaTransactionsLoading");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<CheckPendingAiiaTransactionsLoadingResult> CheckPendingAiiaTransactionsLoading(CheckPendingAiiaTransactionsLoadingRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CheckPendingAiiaTransactionsLoadingResult>>((IRequest)request, "accounting", "aiiaIntegration", "checkPendingAiiaTransactionsLoading");
            }
            catch (System.Exception e)
            {
                // Same log-then-rethrow pattern as every blocking method here; callers must still
                // handle the exception themselves.
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<Unit>> ClearAiiaImportAccountingDraftAsync(ClearAiiaImportAccountingDraftCommand command)
        {
            // Commands without a dedicated result type, such as this one, are typed
            // Response<Unit>; five operations in this class share that shape.
            var response = _httpSender.PostAsync<Response<Unit>>((IRequest)command, "accounting", "aiiaIntegration", "clearAiiaImportAccountingDraft");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> ClearAiiaImportAccountingDraft(ClearAiiaImportAccountingDraftCommand command)
        {
            try
            {
                // Blocking twin of the call above, posting the same command to the same operation
                // name.
                return _httpSender.Post<Response<Unit>>((IRequest)command, "accounting", "aiiaIntegration", "clearAiiaImportAccountingDraft");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<Unit>> DeleteImportDraftEntryRemovedFromBankAsync(DeleteImportDraftEntryRemovedFromBankCommand command)
        {
            // The operation name is the method name with a lower-case first letter, a pattern
            // every route in this class follows.
            var response = _httpSender.PostAsync<Response<Unit>>((IRequest)command, "accounting", "aiiaIntegration", "deleteImportDraftEntryRemovedFromBank");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> DeleteImportDraftEntryRemovedFromBank(DeleteImportDraftEntryRemovedFromBankCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>((IRequest)command, "accounting", "aiiaIntegration", "deleteImportDraftEntryRemovedFromBank");
            }
            catch (System.Exception e)
            {
                // Logging does not swallow the error; the exception still propagates to the caller
                // after the warning.
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<GetResult<GetAiiaAccountResult>>> GetAiiaAccountAsync(GetAiiaAccountRequest request)
        {
            // Single-item lookups are typed GetResult<T> inside Response; four other getters in
            // this class use the same shape.
            var response = _httpSender.PostAsync<Response<GetResult<GetAiiaAccountResult>>>((IRequest)request, "accounting", "aiiaIntegration", "getAiiaAccount");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<GetAiiaAccountResult>> GetAiiaAccount(GetAiiaAccountRequest request)
        {
            try
            {
                // Post blocks the calling thread until the typed response is available, unlike the
                // Task form above.
                return _httpSender.Post<Response<GetResult<GetAiiaAccountResult>>>((IRequest)request, "accounting", "aiiaIntegration", "getAiiaAccount");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<GetResult<AiiaEntryCreatedAppendix>>> GetAiiaEntryCreatedAppendixAsync(GetAiiaEntryCreatedAppendixRequest request)
        {
            // Follows the same GetResult lookup shape as the account query above, with a different
            // item type.
            var response = _httpSender.PostAsync<Response<GetResult<AiiaEntryCreatedAppendix>>>((IRequest)request, "accounting", "aiiaIntegration", "getAiiaEntryCreatedAppendix");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<AiiaEntryCreatedAppendix>> GetAiiaEntryCreatedAppendix(GetAiiaEntryCreatedAppendixRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<AiiaEntryCreatedAppendix>>>((IRequest)request, "accounting", "aiiaIntegration", "getAiiaEntryCreatedAppendix");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<GetResult<AiiaIntegrationSetup>>> GetAiiaIntegrationSetupAsync(GetAiiaIntegrationSetupRequest request)
        {
            // Posts the request under its own operation name; the setup is written back later by a
            // separate command with its own route.
            var response = _httpSender.PostAsync<Response<GetResult<AiiaIntegrationSetup>>>((IRequest)request, "accounting", "aiiaIntegration", "getAiiaIntegrationSetup");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<AiiaIntegrationSetup>> GetAiiaIntegrationSetup(GetAiiaIntegrationSetupRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<AiiaIntegrationSetup>>>((IRequest)request, "accounting", "aiiaIntegration", "getAiiaIntegrationSetup");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<AiiaConnectUrlResponse>> GetAiiaIntegrationUrlAsync(GetAiiaIntegrationUrlRequest request)
        {
            // The dedicated response type sits directly inside Response, without a GetResult
            // wrapper.
            var response = _httpSender.PostAsync<Response<AiiaConnectUrlResponse>>((IRequest)request, "accounting", "aiiaIntegration", "getAiiaIntegrationUrl");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<AiiaConnectUrlResponse> GetAiiaIntegrationUrl(GetAiiaIntegrationUrlRequest request)
        {
            try
            {
                return _httpSender.Post<Response<AiiaConnectUrlResponse>>((IRequest)request, "accounting", "aiiaIntegration", "getAiiaIntegrationUrl");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<IReadOnlyList<AiiaAccount>>> GetAvailableAiiaAccountsAsync(GetAvailableAiiaAccountsRequest request)
        {
            // The result is typed as IReadOnlyList, so callers receive the list through a
            // read-only interface.
            var response = _httpSender.PostAsync<Response<IReadOnlyList<AiiaAccount>>>((IRequest)request, "accounting", "aiiaIntegration", "getAvailableAiiaAccounts");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<IReadOnlyList<AiiaAccount>> GetAvailableAiiaAccounts(GetAvailableAiiaAccountsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<AiiaAccount>>>((IRequest)request, "accounting", "aiiaIntegration", "getAvailableAiiaAccounts");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<GetResult<ImportAccountingDraftAiiaContext>>> GetImportAccountingDraftAiiaContextAsync(GetImportAccountingDraftAiiaContextRequest request)
        {
            // Another GetResult lookup; only the item type and operation name differ from the
            // other getters.
            var response = _httpSender.PostAsync<Response<GetResult<ImportAccountingDraftAiiaContext>>>((IRequest)request, "accounting", "aiiaIntegration", "getImportAccountingDraftAiiaContext");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<GetResult<ImportAccountingDraftAiiaContext>> GetImportAccountingDraftAiiaContext(GetImportAccountingDraftAiiaContextRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<ImportAccountingDraftAiiaContext>>>((IRequest)request, "accounting", "aiiaIntegration", "getImportAccountingDraftAiiaContext");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<Unit>> ImportAiiaAccountingToDraftAsync(ImportAiiaAccountingToDraftCommand command)
        {
            // Sends a command and gets Response<Unit> back, the same shape as the other commands
            // with no dedicated result.
            var response = _httpSender.PostAsync<Response<Unit>>((IRequest)command, "accounting", "aiiaIntegration", "importAiiaAccountingToDraft");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> ImportAiiaAccountingToDraft(ImportAiiaAccountingToDraftCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>((IRequest)command, "accounting", "aiiaIntegration", "importAiiaAccountingToDraft");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<AiiaRedirectionCallbackStateReservationKey>> ReserveAiiaRedirectionCallbackStateAsync(ReserveAiiaRedirectionCallbackStateCommand command)
        {
            // Unlike the Unit-returning commands, this command hands back a dedicated key type
            // inside Response.
            var response = _httpSender.PostAsync<Response<AiiaRedirectionCallbackStateReservationKey>>((IRequest)command, "accounting", "aiiaIntegration", "reserveAiiaRedirectionCallbackState");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<AiiaRedirectionCallbackStateReservationKey> ReserveAiiaRedirectionCallbackState(ReserveAiiaRedirectionCallbackStateCommand command)
        {
            try
            {
                return _httpSender.Post<Response<AiiaRedirectionCallbackStateReservationKey>>((IRequest)command, "accounting", "aiiaIntegration", "reserveAiiaRedirectionCallbackState");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<Unit>> SetAiiaIntegrationSetupAsync(SetAiiaIntegrationSetupCommand command)
        {
            // Shares its route prefix with the setup query above but uses its own operation name,
            // so writing and reading the setup are separate calls.
            var response = _httpSender.PostAsync<Response<Unit>>((IRequest)command, "accounting", "aiiaIntegration", "setAiiaIntegrationSetup");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> SetAiiaIntegrationSetup(SetAiiaIntegrationSetupCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>((IRequest)command, "accounting", "aiiaIntegration", "setAiiaIntegrationSetup");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<Unit>> SetImportAccountingDraftAiiaAccountAsync(SetImportAccountingDraftAiiaAccountCommand command)
        {
            // Another Unit-returning command; the blocking twin below posts it to the identical
            // route.
            var response = _httpSender.PostAsync<Response<Unit>>((IRequest)command, "accounting", "aiiaIntegration", "setImportAccountingDraftAiiaAccount");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> SetImportAccountingDraftAiiaAccount(SetImportAccountingDraftAiiaAccountCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>((IRequest)command, "accounting", "aiiaIntegration", "setImportAccountingDraftAiiaAccount");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<TriggerAiiaAccountUpdateResult>> TriggerAiiaAccountUpdateAsync(TriggerAiiaAccountUpdateCommand command)
        {
            // Returns a dedicated result type rather than Unit, as the reservation command above
            // does.
            var response = _httpSender.PostAsync<Response<TriggerAiiaAccountUpdateResult>>((IRequest)command, "accounting", "aiiaIntegration", "triggerAiiaAccountUpdate");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<TriggerAiiaAccountUpdateResult> TriggerAiiaAccountUpdate(TriggerAiiaAccountUpdateCommand command)
        {
            try
            {
                // Blocking form of the update trigger, posting through the same route as the async
                // method above.
                return _httpSender.Post<Response<TriggerAiiaAccountUpdateResult>>((IRequest)command, "accounting", "aiiaIntegration", "triggerAiiaAccountUpdate");
            }
            catch (System.Exception e)
            {
                // As in every blocking method of this class, the full exception text is logged as
                // a warning before it is rethrown.
                _log.Warn(e.ToString());
                throw;
            }
        }

    }

}
