using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Client contract for cost price adjustments and the checks around them.
/// </summary>
public interface IStockAdjustmentsApiServiceClient
{
    /// <summary>
    /// Appendix cost price adjustment returns Unit, while the item variants return result objects
    /// to inspect.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> AdjustStockAppendixCostPrices(AdjustStockAppendixCostPricesCommand command);

    [MustUseReturnValue]
    Response<AdjustStockItemCostPricesResult> AdjustStockItemCostPrices(AdjustStockItemCostPricesCommand command);

    /// <summary>
    /// Plural form of AdjustStockItemCostPrices, taking several items in one command with its own
    /// result type.
    /// </summary>
    [MustUseReturnValue]
    Response<AdjustStockItemsCostPricesResult> AdjustStockItemsCostPrices(AdjustStockItemsCostPricesCommand command);

    /// <summary>
    /// The service provides the information if any of the products provided with IDs have any incomplete adjustment requisition resources.
    /// </summary>
    [MustUseReturnValue]
    Response<CheckPendingAdjustmentRequisitionsResult> CheckPendingAdjustmentRequisitions(CheckPendingAdjustmentRequisitionsRequest request);

    /// <summary>
    /// The service gets stock adjustment requisition entity
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<StockAdjustmentRequisition>> GetAdjustmentRequisition(GetAdjustmentRequisitionRequest request);

    /// <summary>
    /// The service gets the products from the list provided as an argument if they have any stock transactions.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<EntityDescriptor>> GetProductsWithStockTransactions(GetProductsWithStockTransactionsRequest request);

    /// <summary>
    /// Paged read of cost price adjustments on stock entries.
    /// </summary>
    [MustUseReturnValue]
    Response<StockEntryCostPriceAdjustmentPagedResult> GetStockEntryCostPriceAdjustmentPage(GetStockEntryCostPriceAdjustmentPageRequest request);

    /// <summary>
    /// Retries sending the cost-price-adjusted messages; returns Unit, so only the Response shows
    /// the outcome.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> RetrySendingCostPriceAdjustedMessages(RetrySendingCostPriceAdjustedMessagesCommand command);
}
