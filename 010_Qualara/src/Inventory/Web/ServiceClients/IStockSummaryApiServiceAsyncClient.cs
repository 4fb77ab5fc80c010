using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Awaitable forms of the stock summary operations, on top of the inherited blocking interface.
/// </summary>
public interface IStockSummaryApiServiceAsyncClient : IStockSummaryApiServiceClient
{
    /// <summary>Gets the specified stock availability overview of <see cref="ProductInstance"/>s.</summary>
    [MustUseReturnValue] Task<Response<GetResult<ProductAvailabilityOverview>>> GetProductAvailabilityOverviewAsync(
	    GetProductAvailabilityOverviewRequest request);

    /// <summary>Gets the stock availability overview of the specified <see cref="Product"/>'s within the
    /// specified <see cref="OrganizationalUnit"/>.</summary>
    [MustUseReturnValue] Task<Response<List<StockItemAvailabilityOverview>>> GetProductsAvailabilityOverviewAsync(
	    GetProductsAvailabilityOverviewRequest request);
        
    /// <summary>Gets the stock summary of the specified products.</summary>
    [MustUseReturnValue] Task<Response<List<GetProductStockSummaryResultItem>>> GetProductStockSummaryAsync(
	    GetProductStockSummaryRequest request);
        
    /// <summary>
    /// Paged form of the product stock summary, with a page result type of its own.
    /// </summary>
    [MustUseReturnValue] Task<Response<ProductStockSummaryPageResult>> GetProductStockSummaryPageAsync(
	    GetProductStockSummaryPageRequest request);
        
    /// <summary>
    /// A lighter summary with its own request and result types.
    /// </summary>
    [MustUseReturnValue] Task<Response<SimpleStockSummaryResult>> GetSimpleProductStockSummaryAsync(
	    GetSimpleProductStockSummaryRequest request);

    /// <summary>
    /// Gets summed reservations that are created, updated or deleted after the date
    /// and time of the specified <see cref="StockTransferOperation">stock transfer operation</see>,
    /// grouped by <see cref="StockItem">stock item</see>.
    /// </summary>
    [MustUseReturnValue] Task<Response<StockItemsReservedSummaryResult>> GetStockItemsReservedSummaryAsync(
	    GetStockItemsReservedSummaryRequest request);
}
