/*
 * Declares sync and async client contracts for interest calculation. They expose one command that
 * starts a calculation and three reads: the operation's status as a BulkOperationStatus, a page of
 * calculation requisitions, and a page of historic interest records per financial entry. Nothing
 * here ties the start call to the status read. The link between them, if any, lies in the request
 * and result types.
 */
#region USING_DIRECTIVES

using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;
#endregion

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IInterestCalculationApiServiceClient
    {
        [MustUseReturnValue]
        Response<FinancialEntryInterestHistoricRecordPage> GetFinancialEntryInterestHistoricRecordsPage(GetFinancialEntryInterestHistoricRecordsPageRequest request);

        /// <summary>
        /// The status is wrapped in GetResult, so a missing operation shows up there rather than as
        /// a null status.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<BulkOperationStatus>> GetInterestCalculationOperationStatus(GetInterestCalculationOperationStatusRequest request);

        [MustUseReturnValue]
        Response<InterestCalculationRequisitionPage> GetInterestCalculationRequisitionsPage(GetInterestCalculationRequisitionsPageRequest request);

        /// <summary>
        /// Starting returns a StartInterestCalculationResult instead of Unit, so the caller gets
        /// data back from the start call.
        /// </summary>
        [MustUseReturnValue]
        Response<StartInterestCalculationResult> StartInterestCalculation(StartInterestCalculationCommand command);
    }

    /// <summary>
    /// This interface extends the synchronous one, so an async client also carries all four
    /// blocking methods.
    /// </summary>
    public interface IInterestCalculationApiServiceAsyncClient : IInterestCalculationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<FinancialEntryInterestHistoricRecordPage>> GetFinancialEntryInterestHistoricRecordsPageAsync(GetFinancialEntryInterestHistoricRecordsPageRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<BulkOperationStatus>>> GetInterestCalculationOperationStatusAsync(GetInterestCalculationOperationStatusRequest request);

        [MustUseReturnValue]
        Task<Response<InterestCalculationRequisitionPage>> GetInterestCalculationRequisitionsPageAsync(GetInterestCalculationRequisitionsPageRequest request);

        [MustUseReturnValue]
        Task<Response<StartInterestCalculationResult>> StartInterestCalculationAsync(StartInterestCalculationCommand command);
    }
}
