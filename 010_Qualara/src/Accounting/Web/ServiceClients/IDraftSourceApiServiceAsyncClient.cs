/*
 * Adds Task-returning versions of every draft-source-flow call. These cover processing checks for
 * appendixes and invoices, flow creation, single and bulk discard, generated appendix lookup,
 * discard and booked-entry checks, and export or processing retries. The interface inherits the
 * synchronous one, so an implementation provides both forms. Each Async member keeps the request
 * or command type and the result type of its synchronous namesake.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IDraftSourceApiServiceAsyncClient : IDraftSourceApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CheckDraftSourceFlowsProcessedForAppendixesResult>> CheckDraftSourceFlowsProcessedForAppendixesAsync(CheckDraftSourceFlowsProcessedForAppendixesRequest request);
        [MustUseReturnValue]
        Task<Response<CheckDraftSourceFlowsProcessedForInvoicesResult>> CheckDraftSourceFlowsProcessedForInvoicesAsync(CheckDraftSourceFlowsProcessedForInvoicesRequest request);
        [MustUseReturnValue]
        Task<Response<CreateDraftSourceFlowResult>> CreateDraftSourceFlowAsync(CreateDraftSourceFlowCommand command);
        /// <summary>
        /// Discarding one flow yields a result code, while the bulk DiscardDraftSourceFlowsAsync
        /// returns a DiscardDraftFlowsResult, so the two need separate result handling.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<DiscardDraftSourceFlowResultCode>> DiscardDraftSourceFlowAsync(DiscardDraftSourceFlowCommand command);
        [MustUseReturnValue]
        Task<Response<DiscardDraftFlowsResult>> DiscardDraftSourceFlowsAsync(DiscardDraftSourceFlowsCommand command);
        [MustUseReturnValue]
        Task<Response<DraftSourceFlowGeneratedAppendixesResult>> GetDraftSourceFlowGeneratedAppendixesAsync(GetDraftSourceFlowGeneratedAppendixesRequest request);
        [MustUseReturnValue]
        Task<Response<bool>> IsDraftSourceFlowDiscardPossibleAsync(IsDraftSourceFlowDiscardPossibleRequest request);
        [MustUseReturnValue]
        Task<Response<bool>> IsDraftSourceFlowHaveNonSystemBookedEntriesAsync(IsDraftSourceFlowHaveNonSystemBookedEntriesRequest request);
        /// <summary>
        /// Export retry returns Unit, unlike processing retry, which returns a result object.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> RetryDraftSourceFlowExportAsync(RetryDraftSourceFlowExportCommand command);
        [MustUseReturnValue]
        Task<Response<RetryDraftSourceFlowProcessingResult>> RetryDraftSourceFlowProcessingAsync(RetryDraftSourceFlowProcessingCommand command);
    }
}
