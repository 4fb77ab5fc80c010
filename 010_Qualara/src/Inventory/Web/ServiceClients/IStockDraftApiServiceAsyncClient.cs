/*
 * Declares the task-returning stock draft client, and it inherits IStockDraftApiServiceClient.
 * Each member here has a synchronous counterpart in that interface with the same name minus the
 * Async suffix, the same single parameter and the same payload type. The only difference is that
 * the Response<T> arrives inside a Task. Members that yield no data return Response<Unit>. Several
 * getters nest the payload a level deeper in GetResult<T>, so a caller unwraps the Task, then the
 * Response, then the GetResult before reaching the value.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Because this interface extends the synchronous one, a class implementing it must provide both
/// the blocking and the awaitable form of every operation, so adding an operation means adding it
/// to both interfaces to keep the pairs aligned.
/// </summary>
public interface IStockDraftApiServiceAsyncClient : IStockDraftApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> AddLocationToProductsAsync(AddLocationToProductsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> AddProductInstanceToDeprecationDraftAsync(AddProductInstanceToDeprecationDraftCommand command);

    [MustUseReturnValue]
    Task<Response<AddProductsToDeprecationStockDraftResult>> AddProductsToDeprecationStockDraftAsync(AddProductsToDeprecationStockDraftCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> AddProductsToStockDraftAsync(AddProductsToStockDraftCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ApplyDeprecateProductsPriceAsync(ApplyDeprecateProductsPriceCommand command);

    /// <summary>
    /// The only member in this interface whose payload is a bare bool.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<bool>> AreNonDefaultLocationsPresentInDraftAsync(AreNonDefaultLocationsPresentInDraftRequest request);

    /// <summary>
    /// BookStockDraftAsync and BookStockDraftEntriesAsync take different command types but return
    /// the same BookStockDraftEntriesResult, so code reading that result can serve both booking
    /// paths.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<BookStockDraftEntriesResult>> BookStockDraftAsync(BookStockDraftCommand command);

    [MustUseReturnValue]
    Task<Response<BookStockDraftEntriesResult>> BookStockDraftEntriesAsync(BookStockDraftEntriesCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ClearStockDraftAsync(ClearStockDraftCommand command);

    /// <summary>
    /// The payload is a plain int rather than a result object; its meaning is set by the service,
    /// not by this contract.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<int>> CreateStockDraftAsync(CreateStockDraftCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteStockDraftResult>> DeleteStockDraftAsync(DeleteStockDraftCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<AddProductsToDeprecationDraftWorkerRequisition>>> GetAddProductsToDeprecationDraftWorkerRequisitionAsync(GetAddProductsToDeprecationDraftWorkerRequisitionRequest request);

    /// <summary>
    /// Both "get all" calls return collections, but this one is typed IList and the next
    /// IReadOnlyList, so only the descriptor list exposes mutating members to the caller.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<StockDraftDescriptor>>> GetAllStockDraftsDescriptorsAsync(GetAllStockDraftsDescriptorsRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<StockDraftInfo>>> GetAllStockDraftsInfoAsync(GetAllStockDraftsInfoRequest request);

    [MustUseReturnValue]
    Task<Response<int>> GetNextStockDraftAppendixNumberAsync(GetNextStockDraftAppendixNumberRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<StockBookingOperationRequisition>>> GetPendingStockDraftBookingRequisitionAsync(GetPendingStockDraftBookingRequisitionRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ResetStockCostPriceRequisition>>> GetResetCostPriceRequisitionAsync(GetResetCostPriceRequisitionRequest request);

    [MustUseReturnValue]
    Task<Response<int>> GetResetStockCostPricesEntriesCountAsync(GetResetStockCostPricesEntriesCountRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<StockBookingOperationState>>> GetStockBookingOperationStateAsync(GetStockBookingOperationStateRequest request);

    /// <summary>
    /// GetStockDraftAsync and GetStockDraftByNumberAsync differ only in their request type; both
    /// resolve to GetResult&lt;StockDraft&gt;.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<StockDraft>>> GetStockDraftAsync(GetStockDraftRequest request);

    [MustUseReturnValue]
    Task<Response<GetAuditLogPageResult>> GetStockDraftAuditLogsPageAsync(GetStockDraftAuditLogsPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<StockDraft>>> GetStockDraftByNumberAsync(GetStockDraftByNumberRequest request);

    [MustUseReturnValue]
    Task<Response<int>> GetStockDraftEntriesToBookCountAsync(GetStockDraftEntriesToBookCountRequest request);

    [MustUseReturnValue]
    Task<Response<StockDraftPageResult>> GetStockDraftPageAsync(GetStockDraftPageRequest request);

    /// <summary>
    /// The usage lookup is generic over StockDraftUsageKind, with the EntityUsage wrapper nested
    /// inside GetResult inside Response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<EntityUsage<StockDraftUsageKind>>>> GetStockDraftUsageAsync(GetStockDraftUsageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> MergeStockDraftAsync(MergeStockDraftCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> RecalculateDraftEntriesDispatchCostPriceAsync(RecalculateDraftEntriesDispatchCostPriceCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> RemoveAppendixFromStockDraftAsync(RemoveAppendixFromStockDraftCommand command);

    /// <summary>
    /// The four ResetStockCostPricesTo* calls each take their own command type but share
    /// ResetCostPriceResult as the payload.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<ResetCostPriceResult>> ResetStockCostPricesToAverageAsync(ResetStockCostPricesToAverageCommand command);

    [MustUseReturnValue]
    Task<Response<ResetCostPriceResult>> ResetStockCostPricesToAverageAvailabilityAsync(ResetStockCostPricesToAverageAvailabilityCommand command);

    [MustUseReturnValue]
    Task<Response<ResetCostPriceResult>> ResetStockCostPricesToDefaultAsync(ResetStockCostPricesToDefaultCommand command);

    [MustUseReturnValue]
    Task<Response<ResetCostPriceResult>> ResetStockCostPricesToLatestPurchaseAsync(ResetStockCostPricesToLatestPurchaseCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateStockDraftAsync(UpdateStockDraftCommand command);

    /// <summary>
    /// Validation is typed as a command, not a request, and returns a dedicated
    /// StockDraftEntriesValidationResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<StockDraftEntriesValidationResult>> ValidateStockDraftEntriesAsync(ValidateStockDraftEntriesCommand command);
}
