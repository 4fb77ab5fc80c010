/*
 * Declares the blocking client contract for the Aiia integration, the set that the async Aiia
 * client interface extends. Calls named Check or Get take a request object, the others take a
 * command object, and every one returns its result inside a Response. Most Get calls wrap their
 * item in GetResult, while Clear, Delete, Import and both Set calls return Response<Unit>.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IAiiaIntegrationApiServiceClient
{
	/// <summary>
	/// This check answers with a plain bool, while CheckPendingAiiaTransactionsLoading returns its
	/// own dedicated result type.
	/// </summary>
	[MustUseReturnValue]
	Response<bool> CheckAiiaIntegrationSet(CheckAiiaIntegrationSetRequest request);

	[MustUseReturnValue]
	Response<CheckPendingAiiaTransactionsLoadingResult> CheckPendingAiiaTransactionsLoading(CheckPendingAiiaTransactionsLoadingRequest request);

	[MustUseReturnValue]
	Response<Unit> ClearAiiaImportAccountingDraft(ClearAiiaImportAccountingDraftCommand command);

	[MustUseReturnValue]
	Response<Unit> DeleteImportDraftEntryRemovedFromBank(DeleteImportDraftEntryRemovedFromBankCommand command);

	[MustUseReturnValue]
	Response<GetResult<GetAiiaAccountResult>> GetAiiaAccount(GetAiiaAccountRequest request);

	[MustUseReturnValue]
	Response<GetResult<AiiaEntryCreatedAppendix>> GetAiiaEntryCreatedAppendix(GetAiiaEntryCreatedAppendixRequest request);

	[MustUseReturnValue]
	Response<GetResult<AiiaIntegrationSetup>> GetAiiaIntegrationSetup(GetAiiaIntegrationSetupRequest request);

	[MustUseReturnValue]
	Response<AiiaConnectUrlResponse> GetAiiaIntegrationUrl(GetAiiaIntegrationUrlRequest request);

	[MustUseReturnValue]
	Response<IReadOnlyList<AiiaAccount>> GetAvailableAiiaAccounts(GetAvailableAiiaAccountsRequest request);

	[MustUseReturnValue]
	Response<GetResult<ImportAccountingDraftAiiaContext>> GetImportAccountingDraftAiiaContext(GetImportAccountingDraftAiiaContextRequest request);

	[MustUseReturnValue]
	Response<Unit> ImportAiiaAccountingToDraft(ImportAiiaAccountingToDraftCommand command);

	/// <summary>
	/// Unlike the other command calls that return Unit, the reservation hands back an
	/// AiiaRedirectionCallbackStateReservationKey object to the caller.
	/// </summary>
	[MustUseReturnValue]
	Response<AiiaRedirectionCallbackStateReservationKey> ReserveAiiaRedirectionCallbackState(ReserveAiiaRedirectionCallbackStateCommand command);

	[MustUseReturnValue]
	Response<Unit> SetAiiaIntegrationSetup(SetAiiaIntegrationSetupCommand command);

	[MustUseReturnValue]
	Response<Unit> SetImportAccountingDraftAiiaAccount(SetImportAccountingDraftAiiaAccountCommand command);

	[MustUseReturnValue]
	Response<TriggerAiiaAccountUpdateResult> TriggerAiiaAccountUpdate(TriggerAiiaAccountUpdateCommand command);
}
