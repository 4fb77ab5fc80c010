/*
 * Synchronous contract for draft source flows: checking whether flows are processed for appendixes
 * or invoices, creating and discarding flows, listing their generated appendixes, answering
 * yes-or-no questions about discard and non-system booked entries, and retrying export or
 * processing. Each member takes one request or command and returns a Response wrapper marked
 * MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IDraftSourceApiServiceClient
    {
        /// <summary>
        /// The two Check members use separate request and result types for appendixes and for
        /// invoices rather than one shared shape.
        /// </summary>
        [MustUseReturnValue]
        Response<CheckDraftSourceFlowsProcessedForAppendixesResult> CheckDraftSourceFlowsProcessedForAppendixes(CheckDraftSourceFlowsProcessedForAppendixesRequest request);
        [MustUseReturnValue]
        Response<CheckDraftSourceFlowsProcessedForInvoicesResult> CheckDraftSourceFlowsProcessedForInvoices(CheckDraftSourceFlowsProcessedForInvoicesRequest request);
        [MustUseReturnValue]
        Response<CreateDraftSourceFlowResult> CreateDraftSourceFlow(CreateDraftSourceFlowCommand command);
        [MustUseReturnValue]
        Response<DiscardDraftSourceFlowResultCode> DiscardDraftSourceFlow(DiscardDraftSourceFlowCommand command);
        [MustUseReturnValue]
        Response<DiscardDraftFlowsResult> DiscardDraftSourceFlows(DiscardDraftSourceFlowsCommand command);
        [MustUseReturnValue]
        Response<DraftSourceFlowGeneratedAppendixesResult> GetDraftSourceFlowGeneratedAppendixes(GetDraftSourceFlowGeneratedAppendixesRequest request);
        /// <summary>
        /// Both predicate members return Response&lt;bool&gt;, so the bool has to be read from
        /// inside the wrapper.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsDraftSourceFlowDiscardPossible(IsDraftSourceFlowDiscardPossibleRequest request);
        [MustUseReturnValue]
        Response<bool> IsDraftSourceFlowHaveNonSystemBookedEntries(IsDraftSourceFlowHaveNonSystemBookedEntriesRequest request);
        [MustUseReturnValue]
        Response<Unit> RetryDraftSourceFlowExport(RetryDraftSourceFlowExportCommand command);
        [MustUseReturnValue]
        Response<RetryDraftSourceFlowProcessingResult> RetryDraftSourceFlowProcessing(RetryDraftSourceFlowProcessingCommand command);
    }
}
