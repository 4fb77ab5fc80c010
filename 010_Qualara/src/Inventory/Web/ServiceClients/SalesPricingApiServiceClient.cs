/*
 * Declares the client calls for product sales prices: clear a product's price, read current and
 * stored prices, read a price model, read prices for several products, choose the current price
 * type for products, and set prices. GetCurrentSalesPrices and GetProductSalesPrices return
 * ResponseList keyed by int; the rest return Response<T>. The async interface extends the sync one
 * with Task-returning twins of all seven calls.
 */
#nullable disable
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface ISalesPriceApiServiceClient
{
    [MustUseReturnValue]
    Response<ClearSalesPriceResult> ClearProductSalesPrice(ClearProductSalesPriceCommand command);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, GetCurrentProductSalesPriceResult>> GetCurrentSalesPrices(GetCurrentSalesPricesRequest request);

    [MustUseReturnValue]
    ResponseList<KeyedResult<int, GetProductSalesPriceResult>> GetProductSalesPrices(GetProductSalesPricesRequest request);

    /// <summary>
    /// Returns the same ProductSalesPricesModel type as the variant client's
    /// GetProductVariantSalesPricesModel.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<ProductSalesPricesModel>> GetProductSalesPricesModel(GetProductSalesPricesModelRequest request);

    [MustUseReturnValue]
    Response<ProductSalesPricesResult> GetSalesPricesForProducts(GetSalesPricesForProductsRequest request);

    /// <summary>
    /// Results come back as a list keyed by int, one entry per key.
    /// </summary>
    [MustUseReturnValue]
    Response<List<KeyedResult<int, SetCurrentSalesPriceTypeResult>>> SetCurrentSalesPriceTypeForProducts(SetCurrentSalesPriceTypeForProductsCommand command);

    /// <summary>
    /// Setting prices yields Unit, while ClearProductSalesPrice returns a ClearSalesPriceResult, so
    /// the two writes report differently.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> SetProductSalesPrices(SetProductSalesPricesCommand command);
}

public interface ISalesPriceApiServiceAsyncClient : ISalesPriceApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<ClearSalesPriceResult>> ClearProductSalesPriceAsync(ClearProductSalesPriceCommand command);

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, GetCurrentProductSalesPriceResult>>> GetCurrentSalesPricesAsync(GetCurrentSalesPricesRequest request);

    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, GetProductSalesPriceResult>>> GetProductSalesPricesAsync(GetProductSalesPricesRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ProductSalesPricesModel>>> GetProductSalesPricesModelAsync(GetProductSalesPricesModelRequest request);

    [MustUseReturnValue]
    Task<Response<ProductSalesPricesResult>> GetSalesPricesForProductsAsync(GetSalesPricesForProductsRequest request);

    [MustUseReturnValue]
    Task<Response<List<KeyedResult<int, SetCurrentSalesPriceTypeResult>>>> SetCurrentSalesPriceTypeForProductsAsync(SetCurrentSalesPriceTypeForProductsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> SetProductSalesPricesAsync(SetProductSalesPricesCommand command);
}
