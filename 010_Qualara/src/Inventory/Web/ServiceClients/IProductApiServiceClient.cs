/*
 * Declares the synchronous client contract for inventory products. It covers creating, copying,
 * updating, merging and deleting products, and a wide set of reads by id, identifier, global trade
 * item number, supplier identifier or organizational unit, along with paged listings. Each method
 * takes one request or command object and returns its outcome wrapped in Response or ResponseList.
 * Every member carries MustUseReturnValue, so a call whose result is dropped loses that outcome.
 * Batch reads return KeyedResult pairs, which keep each value tied to its key. The interface
 * itself declares no shared state and no required order of calls.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductApiServiceClient
    {
        /// <summary>
        /// CopyProduct, CreateProduct and UpdateProduct all return ProductUpdateResult, so one
        /// result handler can serve all three writes.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductUpdateResult> CopyProduct(CopyProductCommand command);

        [MustUseReturnValue]
        Response<ProductUpdateResult> CreateProduct(CreateProductCommand command);

        [MustUseReturnValue]
        Response<DeleteProductResult> DeleteProduct(DeleteProductCommand command);

        /// <summary>
        /// This single check returns a dedicated result type. CheckProductsCanBeBooked and
        /// CheckProductsShouldBeExcludedFromDbDg instead return bare bool flags paired with int
        /// keys.
        /// </summary>
        [MustUseReturnValue]
        Response<CheckProductCanBeDisabledResult> CheckProductCanBeDisabled(CheckProductCanBeDisabledRequest request);

        /// <summary>
        /// The answer is a list of KeyedResult pairs, not a dictionary, so finding the flag for one
        /// key means scanning the list by key.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, bool>>> CheckProductsCanBeBooked(CheckProductsCanBeBookedRequest request);

        /// <summary>
        /// Unlike the other Check methods, this one takes a command object and returns a single
        /// CheckProductsDeletedResult rather than per-key flags.
        /// </summary>
        [MustUseReturnValue]
        Response<CheckProductsDeletedResult> CheckProductsDeleted(CheckProductsDeletedCommand command);

        [MustUseReturnValue]
        Response<List<KeyedResult<int, bool>>> CheckProductsShouldBeExcludedFromDbDg(CheckProductsShouldBeExcludedFromDbDgRequest request);

        /// <summary>
        /// Response&lt;Unit&gt; carries no payload, so the Response wrapper is the only outcome the
        /// caller can inspect.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> EnqueueSearchUpdateForProducts(EnqueueSearchUpdateForProductsCommand command);

        [MustUseReturnValue]
        Response<IReadOnlyList<IRelatedProduct>> GetAllRelatedProducts(GetAllRelatedProductsRequest request);

        [MustUseReturnValue]
        Response<GetResult<IList<ComposedProductItem>>> GetComposedProducts(GetComposedProductsRequest request);

        [MustUseReturnValue]
        Response<GetResult<InventoryItemInfo>> GetInventoryItemInfo(GetInventoryItemInfoRequest request);

        /// <summary>
        /// The identifier arrives as a bare string in Response, without the GetResult wrapper that
        /// single-product reads such as GetProduct use.
        /// </summary>
        [MustUseReturnValue]
        Response<string> GetNextCopyProductIdentifier(GetNextCopyProductIdentifierRequest request);

        /// <summary>
        /// This single read wraps the product in GetResult inside Response. GetProducts instead
        /// returns a ResponseList of KeyedResult pairs with int keys, so single and batch callers
        /// must unwrap differently.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<Product>> GetProduct(GetProductRequest request);

        [MustUseReturnValue]
        Response<IReadOnlyList<KeyedResult<int, ProductAggregationPrintingSettings>>> GetProductAggregationPrintingSettings(GetProductAggregationPrintingSettingsRequest request);

        [MustUseReturnValue]
        Response<IList<ProductAttributeValue>> GetProductAttributeValues(GetProductAttributeValuesRequest request);

        [MustUseReturnValue]
        Response<GetAuditLogPageResult> GetProductAuditLogsPage(GetProductAuditLogsPageRequest request);

        [MustUseReturnValue]
        Response<GetCalculatedProductCostPriceResult> GetProductAvgAvailabilityCostPrice(GetProductAvgAvailabilityCostPriceRequest request);

        [MustUseReturnValue]
        Response<GetCalculatedProductCostPriceResult> GetProductAvgCostPrice(GetProductAvgCostPriceRequest request);

        /// <summary>
        /// This has the same return shape as GetProduct, so code handling a lookup by id can handle
        /// a lookup by trade item number unchanged.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<Product>> GetProductByGlobalTradeItemNumber(GetProductByGlobalTradeItemNumberRequest request);

        [MustUseReturnValue]
        Response<IList<KeyedResult<int, ProductDescriptor>>> GetProductDescriptors(GetProductDescriptorsRequest request);

        [MustUseReturnValue]
        Response<IList<int>> GetProductIds(GetProductIdsRequest request);

        [MustUseReturnValue]
        Response<GetResult<ProductInfo>> GetProductInfo(GetProductInfoRequest request);

        [MustUseReturnValue]
        Response<GetResult<ProductInfo>> GetProductInfoByIdentifier(GetProductInfoByIdentifierRequest request);

        /// <summary>
        /// This is one of seven methods returning ResponseList rather than Response. The others are
        /// GetProductInfosByIdentifiers, GetProductLocationsByProductIds, GetProducts,
        /// GetProductsByIdentifiers, GetProductsOverridableProperties and GetProductUsages.
        /// </summary>
        [MustUseReturnValue]
        ResponseList<KeyedResult<int, ProductInfoLite>> GetProductInfoLiteByIds(GetProductInfoLiteByIdsRequest request);

        [MustUseReturnValue]
        Response<ProductInfoLitePageResult> GetProductInfoLitePage(GetProductInfoLitePageRequest request);

        [MustUseReturnValue]
        Response<ProductInfoPageResult> GetProductInfoPage(GetProductInfoPageRequest request);

        [MustUseReturnValue]
        Response<IList<ProductInfo>> GetProductInfos(GetProductInfosRequest request);

        /// <summary>
        /// Results are keyed by string rather than int. GetProductInfosBySupplierIdentifiers also
        /// keys by string but returns Response of IList, so the two need different unwrapping.
        /// </summary>
        [MustUseReturnValue]
        ResponseList<KeyedResult<string, ProductInfo>> GetProductInfosByIdentifiers(GetProductInfosByIdentifiersRequest request);

        /// <summary>
        /// Results are keyed by OrganizationalUnitToEntityKey instead of a plain int, as
        /// GetProductsCategoryInfos also does.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductInfo>>> GetProductInfosByOrganizationalUnits(GetProductInfosByOrganizationalUnitsRequest request);

        [MustUseReturnValue]
        Response<IList<KeyedResult<string, ProductInfo>>> GetProductInfosBySupplierIdentifiers(GetProductInfosBySupplierIdentifiersRequest request);

        [MustUseReturnValue]
        Response<IList<KeyedResult<int, ProductTemplate>>> GetProductInstanceTemplatesByProducts(GetProductInstanceTemplatesByProductsRequest request);

        [MustUseReturnValue]
        Response<GetResult<IList<ProductLocation>>> GetProductLocationsByProductId(GetProductLocationsByProductIdRequest request);

        [MustUseReturnValue]
        ResponseList<KeyedResult<int, IList<ProductLocation>>> GetProductLocationsByProductIds(GetProductLocationsByProductIdsRequest request);

        [MustUseReturnValue]
        Response<List<KeyedResult<int, ProductLoyaltyInfo>>> GetProductLoyaltyInfos(GetProductLoyaltyInfosRequest request);

        [MustUseReturnValue]
        Response<ProductMergeOperationPageResult> GetProductMergeOperationPage(GetProductMergeOperationPageRequest request);

        [MustUseReturnValue]
        Response<GetListResult<ProductMergeOperation>> GetProductMergeOperations(GetProductMergeOperationsRequest request);

        /// <summary>
        /// Each paged read returns its own page result type, one each for product, info, info lite,
        /// merge operation and restock pages, rather than one shared generic page.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductPageResult> GetProductPage(GetProductPageRequest request);

        [MustUseReturnValue]
        Response<GetResult<ProductPurchaseQuantitySettings>> GetProductPurchaseQuantitySettings(GetProductPurchaseQuantitySettingsRequest request);

        [MustUseReturnValue]
        ResponseList<KeyedResult<int, Product>> GetProducts(GetProductsRequest request);

        [MustUseReturnValue]
        Response<IReadOnlyList<KeyedResult<int, ProductAccountingInfo>>> GetProductsAccountingInfos(GetProductsAccountingInfosRequest request);

        [MustUseReturnValue]
        Response<List<KeyedResult<int, string>>> GetProductSaleInformationTexts(GetProductSaleInformationTextsRequest request);

        [MustUseReturnValue]
        ResponseList<KeyedResult<string, Product>> GetProductsByIdentifiers(GetProductsByIdentifiersRequest request);

        [MustUseReturnValue]
        Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductCategoryInfo>>> GetProductsCategoryInfos(GetProductsCategoryInfosRequest request);

        /// <summary>
        /// The count comes back inside GetResult, the same wrapper that single-item reads use.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<int>> GetProductsCount(GetProductsCountRequest request);

        [MustUseReturnValue]
        Response<IReadOnlyList<KeyedResult<int, ProductDiscountInfo>>> GetProductsDiscountInfos(GetProductsDiscountInfosRequest request);

        [MustUseReturnValue]
        ResponseList<KeyedResult<int, ProductOverridablePropertiesModel>> GetProductsOverridableProperties(GetProductsOverridablePropertiesRequest request);

        [MustUseReturnValue]
        Response<List<KeyedResult<int, IReadOnlyList<SearchTag>>>> GetProductsSearchTags(GetProductsSearchTagsRequest request);

        [MustUseReturnValue]
        Response<IReadOnlyList<KeyedResult<int, ProductWorkflowSetting>>> GetProductsWorkflowSettings(GetProductsWorkflowSettingsRequest request);

        /// <summary>
        /// Usages come back as EntityUsage values parameterised by ProductUsageKind, one per int
        /// key in a ResponseList. The attribute client uses the same EntityUsage type with
        /// ProductAttributeUsageKind instead.
        /// </summary>
        [MustUseReturnValue]
        ResponseList<KeyedResult<int, Qualara.Core.Contract.Api.EntityUsage<ProductUsageKind>>> GetProductUsages(GetProductUsagesRequest request);

        [MustUseReturnValue]
        Response<List<ProductVariantItem>> GetProductVariantItems(GetProductVariantItemsRequest request);

        [MustUseReturnValue]
        Response<GetResult<IList<RelatedProduct>>> GetRelatedProducts(GetRelatedProductsRequest request);

        [MustUseReturnValue]
        Response<RestockProductInfosPageResult> GetRestockProductInfosPage(GetRestockProductInfosPageRequest request);

        [MustUseReturnValue]
        Response<GetResult<StockLocationsModel>> GetStockLocationsForProduct(GetStockLocationsForProductRequest request);

        [MustUseReturnValue]
        Response<IList<SupplierProductIdentifier>> GetSupplierProductIdentifiers(GetSupplierProductIdentifiersRequest request);

        [MustUseReturnValue]
        Response<List<ProductInfo>> GetUpdatedProductInfos(GetUpdatedProductInfosRequest request);

        [MustUseReturnValue]
        Response<List<InventoryItemLookupResult>> LookupInventory(LookupInventoryRequest request);

        [MustUseReturnValue]
        Response<List<ProductDescriptor>> LookupProducts(LookupProductsRequest request);

        [MustUseReturnValue]
        Response<List<ProductVariantItem>> LookupProductVariantItems(LookupProductVariantItemsRequest request);

        /// <summary>
        /// This returns MergeProductResult rather than the ProductUpdateResult shared by create,
        /// copy and update.
        /// </summary>
        [MustUseReturnValue]
        Response<MergeProductResult> MergeProduct(MergeProductCommand command);

        [MustUseReturnValue]
        Response<ProductUpdateResult> UpdateProduct(UpdateProductCommand command);

        /// <summary>
        /// This and the three update methods after it return Response&lt;Unit&gt;, so success or
        /// failure is the only feedback and no updated data comes back.
        /// </summary>
        [MustUseReturnValue]
        Response<Unit> UpdateProductCostPrice(UpdateProductCostPriceCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateProductPurchaseQuantitySettings(UpdateProductPurchaseQuantitySettingsCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateProductsDefaultCostPrice(UpdateProductsDefaultCostPriceCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateProductsOverridableProperties(UpdateProductsOverridablePropertiesCommand command);
    }
}
