using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Asynchronous twin of the stock adjustments client; it inherits all sync members.
/// </summary>
public interface IStockAdjustmentsApiServiceAsyncClient : IStockAdjustmentsApiServiceClient
{
    /// <summary>
    /// Awaiting yields Unit, so only the Response shows success.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> AdjustStockAppendixCostPricesAsync(AdjustStockAppendixCostPricesCommand command);

    [MustUseReturnValue]
    Task<Response<AdjustStockItemCostPricesResult>> AdjustStockItemCostPricesAsync(AdjustStockItemCostPricesCommand command);

    /// <summary>
    /// Batch form taking several items, mirroring the sync AdjustStockItemsCostPrices.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<AdjustStockItemsCostPricesResult>> AdjustStockItemsCostPricesAsync(AdjustStockItemsCostPricesCommand command);

    /// <summary>
    /// The service provides the information if any of the products provided with IDs have any incomplete adjustment requisition resources.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<CheckPendingAdjustmentRequisitionsResult>> CheckPendingAdjustmentRequisitionsAsync(CheckPendingAdjustmentRequisitionsRequest request);

    /// <summary>
    /// The service gets stock adjustment requisition entity
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult<StockAdjustmentRequisition>>> GetAdjustmentRequisitionAsync(GetAdjustmentRequisitionRequest request);

    /// <summary>
    /// The service gets the products from the list provided as an argument if they have any stock transactions.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<EntityDescriptor>>> GetProductsWithStockTransactionsAsync(GetProductsWithStockTransactionsRequest request);

    [MustUseReturnValue]
    Task<Response<StockEntryCostPriceAdjustmentPagedResult>> GetStockEntryCostPriceAdjustmentPageAsync(GetStockEntryCostPriceAdjustmentPageRequest request);

    /// <summary>
    /// Awaited retry of the cost-price-adjusted messages; the Response carries the outcome.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> RetrySendingCostPriceAdjustedMessagesAsync(RetrySendingCostPriceAdjustedMessagesCommand command);
}
