using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Blocking client for stock availability and summaries. The single overview is wrapped in
/// GetResult and may be absent; the list results are not wrapped that way.
/// </summary>
public interface IStockSummaryApiServiceClient
{
    /// <summary>Gets the specified stock availability overview of <see cref="ProductInstance"/>s.</summary>
    [MustUseReturnValue] Response<GetResult<ProductAvailabilityOverview>> GetProductAvailabilityOverview(
	    GetProductAvailabilityOverviewRequest request);

    /// <summary>Gets the stock availability overview of the specified <see cref="Product"/>'s within the
    /// specified <see cref="OrganizationalUnit"/>.</summary>
    [MustUseReturnValue] Response<List<StockItemAvailabilityOverview>> GetProductsAvailabilityOverview(
	    GetProductsAvailabilityOverviewRequest request);
        
    /// <summary>Gets the stock summary of the specified products.</summary>
    [MustUseReturnValue] Response<List<GetProductStockSummaryResultItem>> GetProductStockSummary(
	    GetProductStockSummaryRequest request);
        
    /// <summary>
    /// Paged product stock summary.
    /// </summary>
    [MustUseReturnValue] Response<ProductStockSummaryPageResult> GetProductStockSummaryPage(
	    GetProductStockSummaryPageRequest request);
        
    /// <summary>
    /// Simplified product stock summary.
    /// </summary>
    [MustUseReturnValue] Response<SimpleStockSummaryResult> GetSimpleProductStockSummary(
	    GetSimpleProductStockSummaryRequest request);

    /// <summary>
    /// Gets summed reservations that are created, updated or deleted after the date
    /// and time of the specified <see cref="StockTransferOperation">stock transfer operation</see>,
    /// grouped by <see cref="StockItem">stock item</see>.
    /// </summary>
    [MustUseReturnValue] Response<StockItemsReservedSummaryResult> GetStockItemsReservedSummary(
	    GetStockItemsReservedSummaryRequest request);
}
