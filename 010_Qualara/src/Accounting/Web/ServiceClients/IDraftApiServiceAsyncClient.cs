/*
 * Declares Task-returning versions of the accounting draft client calls. Because the interface
 * extends IDraftApiServiceClient, implementers must supply the synchronous forms too. The calls
 * create, update, delete and look up drafts directly or by identifier, and query usage, audit log
 * pages, appendix numbering and account movements. They also cover booking: validating a draft,
 * starting a booking and reading booking requisitions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IDraftApiServiceAsyncClient : IDraftApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<bool>> CheckDraftExistsAsync(CheckDraftExistsRequest request);

    [MustUseReturnValue]
    Task<Response<int>> CreateDraftAsync(CreateDraftCommand command);

    /// <summary>
    /// Deletion returns a DeleteResultCode in the Response rather than Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteAccountingDraftAsync(DeleteAccountingDraftCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<EntityUsage<AccountingDraftUsageKind>>>> GetAccountingDraftUsageAsync(GetAccountingDraftUsageRequest request);

    [MustUseReturnValue]
    Task<Response<GetAccountsMovementsResult>> GetAccountsMovementsAsync(GetAccountsMovementsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<EntityDescriptor>>> GetAllDraftDescriptorsAsync(GetAllDraftDescriptorsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<Draft>>> GetAllDraftsAsync(GetAllDraftsRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<DraftInfo>>> GetAllDraftsInfoAsync(GetAllDraftsInfoRequest request);

    /// <summary>
    /// Appendix number ranges come back as a ResponseList, unlike the other list queries here,
    /// which wrap an IList or IReadOnlyList in a Response.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<AccountingAppendixNumberRangeModel>> GetAppendixNumberRangesForDraftAsync(GetAppendixNumberRangesForDraftRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Draft>>> GetDraftAsync(GetDraftRequest request);

    [MustUseReturnValue]
    Task<Response<GetAuditLogPageResult>> GetDraftAuditLogsPageAsync(GetDraftAuditLogsPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Draft>>> GetDraftByIdentifierAsync(GetDraftByIdentifierRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<DraftEntriesBookingRequisition>>> GetDraftEntriesBookingRequisitionAsync(GetDraftEntriesBookingRequisitionRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<DraftValidationRequisitionResult>>> GetDraftValidationResultByRequisitionAsync(GetDraftValidationResultByRequisitionRequest request);

    [MustUseReturnValue]
    Task<Response<NextAccountingAppendixNumberResult>> GetNextAppendixNumberAsync(GetNextAppendixNumberRequest request);

    /// <summary>
    /// This read takes its own pending-requisition request type but returns the same GetResult of
    /// DraftEntriesBookingRequisition as the plain requisition read.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<DraftEntriesBookingRequisition>>> GetPendingDraftEntriesBookingRequisitionAsync(GetPendingDraftEntriesBookingRequisitionRequest request);

    /// <summary>
    /// Starting a booking and validating for booking are commands that return dedicated result
    /// types instead of Unit.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<StartDraftBookingResult>> StartDraftBookingAsync(StartDraftBookingCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateDraftAsync(UpdateDraftCommand command);

    [MustUseReturnValue]
    Task<Response<ValidateDraftForBookingResult>> ValidateDraftForBookingAsync(ValidateDraftForBookingCommand command);
}
