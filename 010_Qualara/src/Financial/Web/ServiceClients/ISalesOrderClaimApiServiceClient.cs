/*
 * Defines the sales order claim client as a blocking interface of ten calls, plus an async
 * interface that inherits it and adds a Task-returning Async twin of each, with matching parameter
 * and payload types. The check, get and page calls take ...Request objects.
 * MarkSalesOrderClaimHandledManually, MatchSalesOrderClaims, SetSalesOrderClaimState and
 * SetSalesOrderClaimSupplier take ...Command objects.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Api client specification
    /// </summary>
    public interface ISalesOrderClaimApiServiceAsyncClient : ISalesOrderClaimApiServiceClient
    {
        /// <summary>
        /// Returns only an existence result, in contrast to GetPurchaseInvoiceClaimCandidatesAsync,
        /// which returns the candidates in a GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CheckPossiblePurchaseInvoiceClaimMatchesExistenceResult>> CheckPossiblePurchaseInvoiceClaimMatchesExistenceAsync(CheckPossiblePurchaseInvoiceClaimMatchesExistenceRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<PurchaseInvoiceClaimCandidates>>> GetPurchaseInvoiceClaimCandidatesAsync(GetPurchaseInvoiceClaimCandidatesRequest request);

        /// <summary>
        /// GetPurchaseInvoiceClaimsAsync and GetSalesOrderClaimsAsync take different request types
        /// but both yield an IReadOnlyList of SalesOrderClaim, so the returned list cannot be
        /// modified through that interface.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IReadOnlyList<SalesOrderClaim>>> GetPurchaseInvoiceClaimsAsync(GetPurchaseInvoiceClaimsRequest request);

        /// <summary>
        /// Match candidates come back in a GetResult, the same wrapper used for the purchase
        /// invoice candidates above.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<SalesOrderClaimMatchCandidates>>> GetSalesOrderClaimMatchCandidatesAsync(GetSalesOrderClaimMatchCandidatesRequest request);

        [MustUseReturnValue]
        Task<Response<IReadOnlyList<SalesOrderClaim>>> GetSalesOrderClaimsAsync(GetSalesOrderClaimsRequest request);

        [MustUseReturnValue]
        Task<Response<SalesOrderClaimsPageResult>> GetSalesOrderClaimsPageAsync(GetSalesOrderClaimsPageRequest request);

        /// <summary>
        /// Of the four command calls, this one and SetSalesOrderClaimSupplierAsync return Unit,
        /// while matching and state changes return their own result types.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> MarkSalesOrderClaimHandledManuallyAsync(MarkSalesOrderClaimHandledManuallyCommand command);

        [MustUseReturnValue]
        Task<Response<MatchSalesOrderClaimsResult>> MatchSalesOrderClaimsAsync(MatchSalesOrderClaimsCommand command);

        [MustUseReturnValue]
        Task<Response<SetSalesOrderClaimStateResult>> SetSalesOrderClaimStateAsync(SetSalesOrderClaimStateCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> SetSalesOrderClaimSupplierAsync(SetSalesOrderClaimSupplierCommand command);
    }

    /// <summary>
    /// Api client sync/async specifications
    /// </summary>
    public interface ISalesOrderClaimApiServiceClient
    {
        /// <summary>
        /// Blocking forms, in the same order and with the same payloads as the async methods above.
        /// </summary>
        [MustUseReturnValue]
        Response<CheckPossiblePurchaseInvoiceClaimMatchesExistenceResult> CheckPossiblePurchaseInvoiceClaimMatchesExistence(CheckPossiblePurchaseInvoiceClaimMatchesExistenceRequest request);

        [MustUseReturnValue]
        Response<GetResult<PurchaseInvoiceClaimCandidates>> GetPurchaseInvoiceClaimCandidates(GetPurchaseInvoiceClaimCandidatesRequest request);

        [MustUseReturnValue]
        Response<IReadOnlyList<SalesOrderClaim>> GetPurchaseInvoiceClaims(GetPurchaseInvoiceClaimsRequest request);

        [MustUseReturnValue]
        Response<GetResult<SalesOrderClaimMatchCandidates>> GetSalesOrderClaimMatchCandidates(GetSalesOrderClaimMatchCandidatesRequest request);

        [MustUseReturnValue]
        Response<IReadOnlyList<SalesOrderClaim>> GetSalesOrderClaims(GetSalesOrderClaimsRequest request);

        [MustUseReturnValue]
        Response<SalesOrderClaimsPageResult> GetSalesOrderClaimsPage(GetSalesOrderClaimsPageRequest request);

        [MustUseReturnValue]
        Response<Unit> MarkSalesOrderClaimHandledManually(MarkSalesOrderClaimHandledManuallyCommand command);

        [MustUseReturnValue]
        Response<MatchSalesOrderClaimsResult> MatchSalesOrderClaims(MatchSalesOrderClaimsCommand command);

        [MustUseReturnValue]
        Response<SetSalesOrderClaimStateResult> SetSalesOrderClaimState(SetSalesOrderClaimStateCommand command);

        [MustUseReturnValue]
        Response<Unit> SetSalesOrderClaimSupplier(SetSalesOrderClaimSupplierCommand command);
    }
}
