/*
 * Adds awaitable versions of the end-of-year calls: paging operations and their entries, finding
 * an operation or its log by financial entry, reading a log, fetching the requisition and
 * performing end of year. The interface inherits the synchronous one and keeps each member's
 * request and result types, so implementations supply both forms.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IEndOfYearApiServiceAsyncClient : IEndOfYearApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetEndOfYearOperationEntriesPageResult>> GetEndOfYearOperationEntriesPageAsync(GetEndOfYearOperationEntriesPageRequest request);
        [MustUseReturnValue]
        Task<Response<EndOfYearOperationReference>> GetEndOfYearOperationIdByFinancialEntryAsync(GetEndOfYearOperationIdByFinancialEntryRequest request);
        /// <summary>
        /// Two routes reach the same EndOfYearOperationLog type: one by its own request and one by
        /// financial entry id.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<EndOfYearOperationLog>> GetEndOfYearOperationLogAsync(GetEndOfYearOperationLogRequest request);
        [MustUseReturnValue]
        Task<Response<EndOfYearOperationLog>> GetEndOfYearOperationLogByFinancialEntryIdAsync(GetEndOfYearOperationLogByFinancialEntryIdRequest request);
        [MustUseReturnValue]
        Task<Response<GetEndOfYearOperationsPageResult>> GetEndOfYearOperationsPageAsync(GetEndOfYearOperationsPageRequest request);
        [MustUseReturnValue]
        Task<Response<GetResult<PerformEndOfYearRequisition>>> GetEndOfYearRequisitionAsync(GetEndOfYearRequisitionRequest request);
        [MustUseReturnValue]
        Task<Response<PerformEndOfYearResult>> PerformEndOfYearAsync(PerformEndOfYearCommand command);
    }
}
