/*
 * Declares one call that returns a list pairing each StockItem key with an
 * InventoryItemRelatedProductsModel. The async interface extends the sync one and adds a
 * Task-returning twin.
 */
#nullable disable
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IRelatedProductsApiServiceClient
{
    [MustUseReturnValue]
    Response<List<KeyedResult<StockItem, InventoryItemRelatedProductsModel>>> GetInventoryItemsRelatedProducts(GetInventoryItemsRelatedProductsRequest request);
}

public interface IRelatedProductsApiServiceAsyncClient : IRelatedProductsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<List<KeyedResult<StockItem, InventoryItemRelatedProductsModel>>>> GetInventoryItemsRelatedProductsAsync(GetInventoryItemsRelatedProductsRequest request);
}
