/*
 * Synchronous inventory bar code operations: a uniqueness check, reads of a single bar code and of
 * bar code data, owner lookups, a page read, and product bar code lists. Results are wrapped in
 * Response, or in ResponseList for GetInventoryBarCodeOwners.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryBarCodeApiServiceClient
{
    [MustUseReturnValue] Response<bool> CheckInventoryBarCodeUniqueness(CheckInventoryBarCodeUniquenessRequest request);
    [MustUseReturnValue] Response<GetResult<ProductBarCode>> GetBarcode(GetBarcodeRequest request);
    [MustUseReturnValue] Response<GetResult<InventoryBarCodeData>> GetInventoryBarCodeData(GetInventoryBarCodeDataRequest request);
    [MustUseReturnValue] Response<InventoryBarCodeOwnerDescriptor> GetInventoryBarCodeOwner(GetInventoryBarCodeOwnerRequest request);
    [MustUseReturnValue] ResponseList<KeyedResult<string, InventoryBarCodeOwnerDescriptor>> GetInventoryBarCodeOwners(GetInventoryBarCodeOwnersRequest request);
    [MustUseReturnValue] Response<InventoryBarcodePageResult> GetInventoryBarcodePage(GetInventoryBarcodePageRequest request);
    /// <summary>
    /// Returns a concrete List, unlike GetProductsBarCodes below, which returns IList; the names
    /// differ by one letter.
    /// </summary>
    [MustUseReturnValue] Response<List<ProductBarCode>> GetProductBarCodes(GetProductBarCodesRequest request);
    [MustUseReturnValue] Response<IList<ProductBarCode>> GetProductsBarCodes(GetProductsBarCodesRequest request);
}
