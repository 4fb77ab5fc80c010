/*
 * Extends the synchronous inventory bar code contract with Task-returning forms of its eight
 * members. These cover a uniqueness check, reads of a single bar code and its data, owner lookups
 * for one or many bar codes, a page read, and product bar code lists.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryBarCodeApiServiceAsyncClient : IInventoryBarCodeApiServiceClient
{
    [MustUseReturnValue] Task<Response<bool>> CheckInventoryBarCodeUniquenessAsync(CheckInventoryBarCodeUniquenessRequest request);
    [MustUseReturnValue] Task<Response<GetResult<ProductBarCode>>> GetBarcodeAsync(GetBarcodeRequest request);
    [MustUseReturnValue] Task<Response<GetResult<InventoryBarCodeData>>> GetInventoryBarCodeDataAsync(GetInventoryBarCodeDataRequest request);
    [MustUseReturnValue] Task<Response<InventoryBarCodeOwnerDescriptor>> GetInventoryBarCodeOwnerAsync(GetInventoryBarCodeOwnerRequest request);
    /// <summary>
    /// This is the only member that returns ResponseList rather than Response; each owner
    /// descriptor in it is keyed by a string.
    /// </summary>
    [MustUseReturnValue] Task<ResponseList<KeyedResult<string, InventoryBarCodeOwnerDescriptor>>> GetInventoryBarCodeOwnersAsync(GetInventoryBarCodeOwnersRequest request);
    [MustUseReturnValue] Task<Response<InventoryBarcodePageResult>> GetInventoryBarcodePageAsync(GetInventoryBarcodePageRequest request);
    /// <summary>
    /// GetProductBarCodesAsync returns a concrete List, while GetProductsBarCodesAsync below
    /// returns IList and takes a different request. The two names differ by one letter.
    /// </summary>
    [MustUseReturnValue] Task<Response<List<ProductBarCode>>> GetProductBarCodesAsync(GetProductBarCodesRequest request);
    [MustUseReturnValue] Task<Response<IList<ProductBarCode>>> GetProductsBarCodesAsync(GetProductsBarCodesRequest request);
}
