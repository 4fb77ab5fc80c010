/*
 * Declares the client calls for product variants: create, update and delete, reads and lookups,
 * per-organizational-unit info, and purchase quantity settings. It also covers the sales price
 * model, overridable properties, usage, display-name uniqueness and reordering. Each call takes
 * one request or command object. All but GetProductVariantsOverridableProperties return
 * Response<T>; that one returns ResponseList instead. The async interface extends the sync one,
 * and each of its methods repeats a sync method with Task and an Async suffix, so implementing it
 * means supplying both forms.
 */
#nullable disable
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IProductVariantApiServiceClient
{
    /// <summary>
    /// Create and Update both return ProductVariantUpdateResult rather than an id or Unit, so code
    /// handling either can share one result type.
    /// </summary>
    [MustUseReturnValue]
    Response<ProductVariantUpdateResult> CreateProductVariant(CreateProductVariantCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteProductVariant(DeleteProductVariantCommand command);

    /// <summary>
    /// Two read shapes exist, ProductVariant and ProductVariantInfo, each available singly inside
    /// GetResult, as a list, or as a page result.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<ProductVariant>> GetProductVariant(GetProductVariantRequest request);

    [MustUseReturnValue]
    Response<GetResult<ProductVariantInfo>> GetProductVariantInfo(GetProductVariantInfoRequest request);

    [MustUseReturnValue]
    Response<ProductVariantInfoPageResult> GetProductVariantInfoPage(GetProductVariantInfoPageRequest request);

    [MustUseReturnValue]
    Response<IList<ProductVariantInfo>> GetProductVariantInfos(GetProductVariantInfosRequest request);

    /// <summary>
    /// Results are keyed by OrganizationalUnitToEntityKey: a list of info entries, each paired with
    /// the key it answers.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductVariantInfo>>> GetProductVariantInfosByOrganizationalUnits(
        GetProductVariantInfosByOrganizationalUnitsRequest request);

    [MustUseReturnValue]
    Response<ProductVariantPageResult> GetProductVariantPage(GetProductVariantPageRequest request);

    /// <summary>
    /// Purchase quantity settings are read here and written by
    /// UpdateProductVariantPurchaseQuantitySettings, apart from UpdateProductVariant.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<ProductVariantPurchaseQuantitySettings>> GetProductVariantPurchaseQuantitySettings(GetProductVariantPurchaseQuantitySettingsRequest request);

    [MustUseReturnValue]
    Response<IList<ProductVariant>> GetProductVariants(GetProductVariantsRequest request);

    /// <summary>
    /// Returns the same ProductSalesPricesModel type as
    /// ISalesPriceApiServiceClient.GetProductSalesPricesModel, but through a variant request.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<ProductSalesPricesModel>> GetProductVariantSalesPricesModel(GetProductVariantSalesPricesModelRequest request);

    /// <summary>
    /// Unlike the other calls, this returns ResponseList directly, with each entry keyed by an int.
    /// </summary>
    [MustUseReturnValue]
    ResponseList<KeyedResult<int, ProductVariantOverridablePropertiesModel>> GetProductVariantsOverridableProperties(GetProductVariantsOverridablePropertiesRequest request);

    /// <summary>
    /// Usage comes wrapped in GetResult here, whereas the template client returns EntityUsage bare.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<EntityUsage<ProductVariantUsageKind>>> GetProductVariantUsage(GetProductVariantUsageRequest request);

    [MustUseReturnValue]
    Response<bool> IsProductVariantDisplayNameUnique(IsProductVariantDisplayNameUniqueRequest request);

    [MustUseReturnValue]
    Response<List<EntityDescriptor>> LookupProductVariants(LookupProductVariantsRequest request);

    /// <summary>
    /// Reordering yields Unit, so no payload comes back beyond the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> SetProductVariantsOrder(SetProductVariantsOrderCommand command);

    [MustUseReturnValue]
    Response<ProductVariantUpdateResult> UpdateProductVariant(UpdateProductVariantCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateProductVariantPurchaseQuantitySettings(UpdateProductVariantPurchaseQuantitySettingsCommand command);
}

/// <summary>
/// Extends the sync contract, so one implementation serves both blocking callers and Task-based
/// callers.
/// </summary>
public interface IProductVariantApiServiceAsyncClient : IProductVariantApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<ProductVariantUpdateResult>> CreateProductVariantAsync(CreateProductVariantCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteProductVariantAsync(DeleteProductVariantCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<ProductVariant>>> GetProductVariantAsync(GetProductVariantRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ProductVariantInfo>>> GetProductVariantInfoAsync(GetProductVariantInfoRequest request);

    [MustUseReturnValue]
    Task<Response<ProductVariantInfoPageResult>> GetProductVariantInfoPageAsync(GetProductVariantInfoPageRequest request);

    [MustUseReturnValue]
    Task<Response<IList<ProductVariantInfo>>> GetProductVariantInfosAsync(GetProductVariantInfosRequest request);

    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductVariantInfo>>>> GetProductVariantInfosByOrganizationalUnitsAsync(
        GetProductVariantInfosByOrganizationalUnitsRequest request);

    [MustUseReturnValue]
    Task<Response<ProductVariantPageResult>> GetProductVariantPageAsync(GetProductVariantPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ProductVariantPurchaseQuantitySettings>>> GetProductVariantPurchaseQuantitySettingsAsync(GetProductVariantPurchaseQuantitySettingsRequest request);

    [MustUseReturnValue]
    Task<Response<IList<ProductVariant>>> GetProductVariantsAsync(GetProductVariantsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<ProductSalesPricesModel>>> GetProductVariantSalesPricesModelAsync(GetProductVariantSalesPricesModelRequest request);

    /// <summary>
    /// Task wraps ResponseList here, matching the sync form rather than Response&lt;List&gt;.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<KeyedResult<int, ProductVariantOverridablePropertiesModel>>> GetProductVariantsOverridablePropertiesAsync(GetProductVariantsOverridablePropertiesRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<EntityUsage<ProductVariantUsageKind>>>> GetProductVariantUsageAsync(GetProductVariantUsageRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsProductVariantDisplayNameUniqueAsync(IsProductVariantDisplayNameUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<List<EntityDescriptor>>> LookupProductVariantsAsync(LookupProductVariantsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> SetProductVariantsOrderAsync(SetProductVariantsOrderCommand command);

    [MustUseReturnValue]
    Task<Response<ProductVariantUpdateResult>> UpdateProductVariantAsync(UpdateProductVariantCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateProductVariantPurchaseQuantitySettingsAsync(UpdateProductVariantPurchaseQuantitySettingsCommand command);
}
