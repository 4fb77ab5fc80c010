/*
 * Synchronous contract for end-of-year operations: paging operations and their entries, looking up
 * operations and logs, fetching the requisition and performing end of year, each returning a
 * Response marked MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IEndOfYearApiServiceClient
    {
        [MustUseReturnValue]
        Response<GetEndOfYearOperationEntriesPageResult> GetEndOfYearOperationEntriesPage(GetEndOfYearOperationEntriesPageRequest request);
        /// <summary>
        /// Despite the Id in its name, this returns an EndOfYearOperationReference rather than a
        /// number.
        /// </summary>
        [MustUseReturnValue]
        Response<EndOfYearOperationReference> GetEndOfYearOperationIdByFinancialEntry(GetEndOfYearOperationIdByFinancialEntryRequest request);
        [MustUseReturnValue]
        Response<EndOfYearOperationLog> GetEndOfYearOperationLog(GetEndOfYearOperationLogRequest request);
        [MustUseReturnValue]
        Response<EndOfYearOperationLog> GetEndOfYearOperationLogByFinancialEntryId(GetEndOfYearOperationLogByFinancialEntryIdRequest request);
        [MustUseReturnValue]
        Response<GetEndOfYearOperationsPageResult> GetEndOfYearOperationsPage(GetEndOfYearOperationsPageRequest request);
        /// <summary>
        /// The requisition comes wrapped in GetResult, while PerformEndOfYear returns its own
        /// result type.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<PerformEndOfYearRequisition>> GetEndOfYearRequisition(GetEndOfYearRequisitionRequest request);
        [MustUseReturnValue]
        Response<PerformEndOfYearResult> PerformEndOfYear(PerformEndOfYearCommand command);
    }
}
