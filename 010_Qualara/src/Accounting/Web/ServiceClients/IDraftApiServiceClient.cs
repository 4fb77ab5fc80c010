/*
 * Declares the synchronous contract a web-side caller uses to reach the draft API: creating,
 * reading, updating and deleting drafts, validating them and starting their booking, plus audit
 * pages, appendix numbering and account movements. Every member takes one request or command
 * object and has no out parameters. Its result therefore comes back only through the returned
 * wrapper.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IDraftApiServiceClient
    {
        /// <summary>
        /// Marked MustUseReturnValue like every member here, because the Response is the only way
        /// the outcome comes back, and ignoring it loses the result.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> CheckDraftExists(CheckDraftExistsRequest request);
        [MustUseReturnValue]
        Response<int> CreateDraft(CreateDraftCommand command);
        [MustUseReturnValue]
        Response<DeleteResultCode> DeleteAccountingDraft(DeleteAccountingDraftCommand command);
        [MustUseReturnValue]
        Response<GetResult<EntityUsage<AccountingDraftUsageKind>>> GetAccountingDraftUsage(GetAccountingDraftUsageRequest request);
        [MustUseReturnValue]
        Response<GetAccountsMovementsResult> GetAccountsMovements(GetAccountsMovementsRequest request);
        [MustUseReturnValue]
        Response<IList<EntityDescriptor>> GetAllDraftDescriptors(GetAllDraftDescriptorsRequest request);
        [MustUseReturnValue]
        Response<IList<Draft>> GetAllDrafts(GetAllDraftsRequest request);
        [MustUseReturnValue]
        Response<IReadOnlyList<DraftInfo>> GetAllDraftsInfo(GetAllDraftsInfoRequest request);
        /// <summary>
        /// This is the only member that returns ResponseList rather than Response&lt;T&gt;, so
        /// callers cannot unwrap it with the same code as its neighbours.
        /// </summary>
        [MustUseReturnValue]
        ResponseList<AccountingAppendixNumberRangeModel> GetAppendixNumberRangesForDraft(GetAppendixNumberRangesForDraftRequest request);
        /// <summary>
        /// GetDraft and GetDraftByIdentifier share the GetResult&lt;Draft&gt; shape, so one handler
        /// can serve both lookups.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<Draft>> GetDraft(GetDraftRequest request);
        [MustUseReturnValue]
        Response<GetAuditLogPageResult> GetDraftAuditLogsPage(GetDraftAuditLogsPageRequest request);
        [MustUseReturnValue]
        Response<GetResult<Draft>> GetDraftByIdentifier(GetDraftByIdentifierRequest request);
        [MustUseReturnValue]
        Response<GetResult<DraftEntriesBookingRequisition>> GetDraftEntriesBookingRequisition(GetDraftEntriesBookingRequisitionRequest request);
        [MustUseReturnValue]
        Response<GetResult<DraftValidationRequisitionResult>> GetDraftValidationResultByRequisition(GetDraftValidationResultByRequisitionRequest request);
        [MustUseReturnValue]
        Response<NextAccountingAppendixNumberResult> GetNextAppendixNumber(GetNextAppendixNumberRequest request);
        [MustUseReturnValue]
        Response<GetResult<DraftEntriesBookingRequisition>> GetPendingDraftEntriesBookingRequisition(GetPendingDraftEntriesBookingRequisitionRequest request);
        [MustUseReturnValue]
        Response<StartDraftBookingResult> StartDraftBooking(StartDraftBookingCommand command);
        /// <summary>
        /// Unit means no data comes back beyond the Response itself, and no updated draft is
        /// returned.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdateDraft(UpdateDraftCommand command);
        [MustUseReturnValue]
        Response<ValidateDraftForBookingResult> ValidateDraftForBooking(ValidateDraftForBookingCommand command);
    }
}
