/*
 * Adds Task-returning versions of all fifteen Aiia integration calls to the synchronous interface
 * it extends, so an implementation provides both the blocking and the awaitable form of each. Each
 * async method keeps its synchronous counterpart's request or command type and returns the same
 * Response payload wrapped in a Task. The calls cover checking and storing the integration setup,
 * obtaining a connect URL, reserving redirection callback state, listing and choosing accounts,
 * and importing into and clearing an accounting draft.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IAiiaIntegrationApiServiceAsyncClient : IAiiaIntegrationApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<bool>> CheckAiiaIntegrationSetAsync(CheckAiiaIntegrationSetRequest request);

	[MustUseReturnValue]
	Task<Response<CheckPendingAiiaTransactionsLoadingResult>> CheckPendingAiiaTransactionsLoadingAsync(CheckPendingAiiaTransactionsLoadingRequest request);

	[MustUseReturnValue]
	Task<Response<Unit>> ClearAiiaImportAccountingDraftAsync(ClearAiiaImportAccountingDraftCommand command);

	[MustUseReturnValue]
	Task<Response<Unit>> DeleteImportDraftEntryRemovedFromBankAsync(DeleteImportDraftEntryRemovedFromBankCommand command);

	[MustUseReturnValue]
	Task<Response<GetResult<GetAiiaAccountResult>>> GetAiiaAccountAsync(GetAiiaAccountRequest request);

	[MustUseReturnValue]
	Task<Response<GetResult<AiiaEntryCreatedAppendix>>> GetAiiaEntryCreatedAppendixAsync(GetAiiaEntryCreatedAppendixRequest request);

	[MustUseReturnValue]
	Task<Response<GetResult<AiiaIntegrationSetup>>> GetAiiaIntegrationSetupAsync(GetAiiaIntegrationSetupRequest request);

	[MustUseReturnValue]
	Task<Response<AiiaConnectUrlResponse>> GetAiiaIntegrationUrlAsync(GetAiiaIntegrationUrlRequest request);

	/// <summary>
	/// This returns an IReadOnlyList of accounts, the only read-only collection type in these
	/// signatures, so callers cannot add or remove items through it.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<IReadOnlyList<AiiaAccount>>> GetAvailableAiiaAccountsAsync(GetAvailableAiiaAccountsRequest request);

	[MustUseReturnValue]
	Task<Response<GetResult<ImportAccountingDraftAiiaContext>>> GetImportAccountingDraftAiiaContextAsync(GetImportAccountingDraftAiiaContextRequest request);

	[MustUseReturnValue]
	Task<Response<Unit>> ImportAiiaAccountingToDraftAsync(ImportAiiaAccountingToDraftCommand command);

	[MustUseReturnValue]
	Task<Response<AiiaRedirectionCallbackStateReservationKey>> ReserveAiiaRedirectionCallbackStateAsync(ReserveAiiaRedirectionCallbackStateCommand command);

	[MustUseReturnValue]
	Task<Response<Unit>> SetAiiaIntegrationSetupAsync(SetAiiaIntegrationSetupCommand command);

	[MustUseReturnValue]
	Task<Response<Unit>> SetImportAccountingDraftAiiaAccountAsync(SetImportAccountingDraftAiiaAccountCommand command);

	[MustUseReturnValue]
	Task<Response<TriggerAiiaAccountUpdateResult>> TriggerAiiaAccountUpdateAsync(TriggerAiiaAccountUpdateCommand command);
}
