/*
 * Defines the blocking contract for the stock draft service, and the async client interface
 * extends it. Every member takes exactly one command or request object and returns a Response<T>
 * directly, without a Task. Operations without a payload use Response<Unit>, so every member still
 * returns a value of the same shape. Some lookups nest their payload inside GetResult<T>. Counts
 * and numbers are returned as Response<int>, and collections come back as lists or page result
 * types.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Any type implementing IStockDraftApiServiceAsyncClient must also implement every member declared
/// here.
/// </summary>
public interface IStockDraftApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> AddLocationToProducts(AddLocationToProductsCommand command);

    [MustUseReturnValue]
    Response<Unit> AddProductInstanceToDeprecationDraft(AddProductInstanceToDeprecationDraftCommand command);

    [MustUseReturnValue]
    Response<AddProductsToDeprecationStockDraftResult> AddProductsToDeprecationStockDraft(AddProductsToDeprecationStockDraftCommand command);

    [MustUseReturnValue]
    Response<Unit> AddProductsToStockDraft(AddProductsToStockDraftCommand command);

    [MustUseReturnValue]
    Response<Unit> ApplyDeprecateProductsPrice(ApplyDeprecateProductsPriceCommand command);

    [MustUseReturnValue]
    Response<bool> AreNonDefaultLocationsPresentInDraft(AreNonDefaultLocationsPresentInDraftRequest request);

    /// <summary>
    /// Both booking calls share BookStockDraftEntriesResult, so changing that type affects
    /// whole-draft and per-entry booking alike.
    /// </summary>
    [MustUseReturnValue]
    Response<BookStockDraftEntriesResult> BookStockDraft(BookStockDraftCommand command);

    [MustUseReturnValue]
    Response<BookStockDraftEntriesResult> BookStockDraftEntries(BookStockDraftEntriesCommand command);

    [MustUseReturnValue]
    Response<Unit> ClearStockDraft(ClearStockDraftCommand command);

    [MustUseReturnValue]
    Response<int> CreateStockDraft(CreateStockDraftCommand command);

    [MustUseReturnValue]
    Response<DeleteStockDraftResult> DeleteStockDraft(DeleteStockDraftCommand command);

    /// <summary>
    /// The requisition payload is two wrappers deep: Response around GetResult around the
    /// requisition.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<AddProductsToDeprecationDraftWorkerRequisition>> GetAddProductsToDeprecationDraftWorkerRequisition(GetAddProductsToDeprecationDraftWorkerRequisitionRequest request);

    /// <summary>
    /// Typed as a mutable IList, while the info call below uses IReadOnlyList.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<StockDraftDescriptor>> GetAllStockDraftsDescriptors(GetAllStockDraftsDescriptorsRequest request);

    [MustUseReturnValue]
    Response<IReadOnlyList<StockDraftInfo>> GetAllStockDraftsInfo(GetAllStockDraftsInfoRequest request);

    [MustUseReturnValue]
    Response<int> GetNextStockDraftAppendixNumber(GetNextStockDraftAppendixNumberRequest request);

    [MustUseReturnValue]
    Response<GetResult<StockBookingOperationRequisition>> GetPendingStockDraftBookingRequisition(GetPendingStockDraftBookingRequisitionRequest request);

    [MustUseReturnValue]
    Response<GetResult<ResetStockCostPriceRequisition>> GetResetCostPriceRequisition(GetResetCostPriceRequisitionRequest request);

    [MustUseReturnValue]
    Response<int> GetResetStockCostPricesEntriesCount(GetResetStockCostPricesEntriesCountRequest request);

    [MustUseReturnValue]
    Response<GetResult<StockBookingOperationState>> GetStockBookingOperationState(GetStockBookingOperationStateRequest request);

    /// <summary>
    /// GetStockDraft and GetStockDraftByNumber differ only in the request object and return the
    /// same GetResult&lt;StockDraft&gt;.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<StockDraft>> GetStockDraft(GetStockDraftRequest request);

    /// <summary>
    /// Audit log paging returns GetAuditLogPageResult from the Audit contract namespace, not a
    /// stock draft page type.
    /// </summary>
    [MustUseReturnValue]
    Response<GetAuditLogPageResult> GetStockDraftAuditLogsPage(GetStockDraftAuditLogsPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<StockDraft>> GetStockDraftByNumber(GetStockDraftByNumberRequest request);

    [MustUseReturnValue]
    Response<int> GetStockDraftEntriesToBookCount(GetStockDraftEntriesToBookCountRequest request);

    [MustUseReturnValue]
    Response<StockDraftPageResult> GetStockDraftPage(GetStockDraftPageRequest request);

    /// <summary>
    /// EntityUsage is parameterised by StockDraftUsageKind and wrapped in GetResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<EntityUsage<StockDraftUsageKind>>> GetStockDraftUsage(GetStockDraftUsageRequest request);

    [MustUseReturnValue]
    Response<Unit> MergeStockDraft(MergeStockDraftCommand command);

    [MustUseReturnValue]
    Response<Unit> RecalculateDraftEntriesDispatchCostPrice(RecalculateDraftEntriesDispatchCostPriceCommand command);

    [MustUseReturnValue]
    Response<Unit> RemoveAppendixFromStockDraft(RemoveAppendixFromStockDraftCommand command);

    /// <summary>
    /// The four cost price reset variants each have a distinct command type and a shared
    /// ResetCostPriceResult payload.
    /// </summary>
    [MustUseReturnValue]
    Response<ResetCostPriceResult> ResetStockCostPricesToAverage(ResetStockCostPricesToAverageCommand command);

    [MustUseReturnValue]
    Response<ResetCostPriceResult> ResetStockCostPricesToAverageAvailability(ResetStockCostPricesToAverageAvailabilityCommand command);

    [MustUseReturnValue]
    Response<ResetCostPriceResult> ResetStockCostPricesToDefault(ResetStockCostPricesToDefaultCommand command);

    [MustUseReturnValue]
    Response<ResetCostPriceResult> ResetStockCostPricesToLatestPurchase(ResetStockCostPricesToLatestPurchaseCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateStockDraft(UpdateStockDraftCommand command);

    /// <summary>
    /// Takes a command object and returns a dedicated validation result type.
    /// </summary>
    [MustUseReturnValue]
    Response<StockDraftEntriesValidationResult> ValidateStockDraftEntries(ValidateStockDraftEntriesCommand command);
}
