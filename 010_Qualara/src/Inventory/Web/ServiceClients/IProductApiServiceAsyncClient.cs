/*
 * Declares the asynchronous contract a web-side client uses to reach the product API. Every member
 * takes a single request or command object and returns a task of a response wrapper, so callers
 * await the call and then inspect the wrapper rather than receiving a bare value. Members taking a
 * command create, copy, merge, update, delete or enqueue work. Members taking a request only read.
 * Most batch lookups return results keyed by the input they answer, so callers can match each
 * result to the product or identifier it belongs to.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Extends IProductApiServiceClient, so an implementation must supply the inherited members as
    /// well as every Task-returning one below. Return types here are not uniform: some use Response
    /// of GetResult, some Response of a list, and some ResponseList. ResponseList is written bare
    /// because it does not collide with the Response namespace. An implementing class must match
    /// each signature's wrapper and collection type exactly, for example IList versus List versus
    /// IReadOnlyList.
    /// </summary>
    public interface IProductApiServiceAsyncClient : IProductApiServiceClient
    {
        /// <summary>
        /// Response is written with its full path because the using of Qualara.Core.Contract.Api brings
        /// in a namespace that is also called Response. A bare Response here would name that
        /// namespace instead of the type. Keep the qualification when adding members.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<CheckProductCanBeDisabledResult>>
            CheckProductCanBeDisabledAsync(CheckProductCanBeDisabledRequest request);

        /// <summary>
        /// Each result pairs an int key with a bool, so a caller checking several products gets one
        /// flag per key. The caller reads the flag for each product from the list rather than
        /// getting one answer for the whole batch.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IList<KeyedResult<int, bool>>>>
            CheckProductsCanBeBookedAsync(CheckProductsCanBeBookedRequest request);

        /// <summary>
        /// One of the command-taking members that returns a typed result rather than Unit, so the
        /// caller gets details back from the check, not just success or failure.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<CheckProductsDeletedResult>> CheckProductsDeletedAsync(
            CheckProductsDeletedCommand command);

        /// <summary>
        /// The result is a concrete List of int-keyed bools, while the similar booking check above
        /// returns IList. Keep that difference when implementing or the signature will not match.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<List<KeyedResult<int, bool>>>>
            CheckProductsShouldBeExcludedFromDbDgAsync(
                CheckProductsShouldBeExcludedFromDbDgRequest request);

        /// <summary>
        /// Copy, create and update all return ProductUpdateResult, so callers can handle the
        /// outcome of all three with the same code.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<ProductUpdateResult>> CopyProductAsync(CopyProductCommand command);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<ProductUpdateResult>> CreateProductAsync(CreateProductCommand command);

        /// <summary>
        /// Delete has its own DeleteProductResult instead of sharing the update result type used by
        /// copy, create and update.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<DeleteProductResult>> DeleteProductAsync(DeleteProductCommand command);

        /// <summary>
        /// Returns Response of Unit, which carries the outcome of the call but no payload. Awaiting
        /// the task and checking the wrapper is the only way a caller learns whether the enqueue
        /// was accepted.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<Unit>> EnqueueSearchUpdateForProductsAsync(
            EnqueueSearchUpdateForProductsCommand command);

        /// <summary>
        /// Unlike GetRelatedProductsAsync further down, this returns a read-only list of the
        /// IRelatedProduct interface with no GetResult wrapper. Callers must not try to add items
        /// to the returned list.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IReadOnlyList<IRelatedProduct>>> GetAllRelatedProductsAsync(
            GetAllRelatedProductsRequest request);

        /// <summary>
        /// Wraps the list in GetResult inside the response, so there are two layers for a caller to
        /// unwrap before reaching the items.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<IList<ComposedProductItem>>>>
            GetComposedProductsAsync(GetComposedProductsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<InventoryItemInfo>>> GetInventoryItemInfoAsync(
            GetInventoryItemInfoRequest request);

        /// <summary>
        /// Returns the identifier as a plain string in the response, with no GetResult layer around
        /// it.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<string>> GetNextCopyProductIdentifierAsync(
            GetNextCopyProductIdentifierRequest request);

        /// <summary>
        /// Fetches a single product wrapped in GetResult, the same shape as
        /// GetProductByGlobalTradeItemNumberAsync. The two differ only in how the product is
        /// selected.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<Product>>> GetProductAsync(GetProductRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IReadOnlyList<KeyedResult<int, ProductAggregationPrintingSettings>>>>
            GetProductAggregationPrintingSettingsAsync(GetProductAggregationPrintingSettingsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IList<ProductAttributeValue>>> GetProductAttributeValuesAsync(
            GetProductAttributeValuesRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetAuditLogPageResult>> GetProductAuditLogsPageAsync(
            GetProductAuditLogsPageRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetCalculatedProductCostPriceResult>>
            GetProductAvgAvailabilityCostPriceAsync(GetProductAvgAvailabilityCostPriceRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetCalculatedProductCostPriceResult>> GetProductAvgCostPriceAsync(
            GetProductAvgCostPriceRequest request);

        /// <summary>
        /// Shares its return shape with GetProductAsync, so code that reads the result can serve
        /// both lookups.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<Product>>> GetProductByGlobalTradeItemNumberAsync(
            GetProductByGlobalTradeItemNumberRequest request);

        /// <summary>
        /// Keyed by int product id, whereas LookupProductsAsync below returns descriptors as a bare
        /// List with no keys.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IList<KeyedResult<int, ProductDescriptor>>>>
            GetProductDescriptorsAsync(GetProductDescriptorsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IList<int>>> GetProductIdsAsync(GetProductIdsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<ProductInfo>>> GetProductInfoAsync(
            GetProductInfoRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<ProductInfo>>> GetProductInfoByIdentifierAsync(
            GetProductInfoByIdentifierRequest request);

        /// <summary>
        /// Uses ResponseList instead of the qualified Response wrapper. Callers reading the results
        /// must use ResponseList's members, not those of Response of a list.
        /// </summary>
        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, ProductInfoLite>>> GetProductInfoLiteByIdsAsync(
            GetProductInfoLiteByIdsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<ProductInfoLitePageResult>> GetProductInfoLitePageAsync(
            GetProductInfoLitePageRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<ProductInfoPageResult>> GetProductInfoPageAsync(
            GetProductInfoPageRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IList<ProductInfo>>> GetProductInfosAsync(
            GetProductInfosRequest request);

        /// <summary>
        /// Keyed by string, so each result is matched back to the identifier that was sent, not to
        /// a numeric id.
        /// </summary>
        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<string, ProductInfo>>> GetProductInfosByIdentifiersAsync(
            GetProductInfosByIdentifiersRequest request);

        /// <summary>
        /// Keys each ProductInfo by OrganizationalUnitToEntityKey. The same product can therefore
        /// appear once for each organizational unit key it is paired with.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductInfo>>>>
            GetProductInfosByOrganizationalUnitsAsync(GetProductInfosByOrganizationalUnitsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IList<KeyedResult<string, ProductInfo>>>>
            GetProductInfosBySupplierIdentifiersAsync(
                GetProductInfosBySupplierIdentifiersRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IList<KeyedResult<int, ProductTemplate>>>>
            GetProductInstanceTemplatesByProductsAsync(GetProductInstanceTemplatesByProductsRequest request);

        /// <summary>
        /// Returns the locations of one product inside GetResult, while the batch variant below
        /// returns ResponseList keyed by product id. Pick the variant that matches how many
        /// products the caller holds.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<IList<ProductLocation>>>> GetProductLocationsByProductIdAsync(
            GetProductLocationsByProductIdRequest request);

        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, IList<ProductLocation>>>> GetProductLocationsByProductIdsAsync(
            GetProductLocationsByProductIdsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<List<KeyedResult<int, ProductLoyaltyInfo>>>>
            GetProductLoyaltyInfosAsync(GetProductLoyaltyInfosRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<ProductMergeOperationPageResult>>
            GetProductMergeOperationPageAsync(GetProductMergeOperationPageRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetListResult<ProductMergeOperation>>>
            GetProductMergeOperationsAsync(GetProductMergeOperationsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<ProductPageResult>> GetProductPageAsync(
            GetProductPageRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<ProductPurchaseQuantitySettings>>>
            GetProductPurchaseQuantitySettingsAsync(GetProductPurchaseQuantitySettingsRequest request);

        /// <summary>
        /// Batch fetch by id in ResponseList form; the identifier-based
        /// GetProductsByIdentifiersAsync further down keys the same Product type by string instead.
        /// </summary>
        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, Product>>> GetProductsAsync(GetProductsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IReadOnlyList<KeyedResult<int, ProductAccountingInfo>>>>
            GetProductsAccountingInfosAsync(GetProductsAccountingInfosRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<List<KeyedResult<int, string>>>> GetProductSaleInformationTextsAsync(
            GetProductSaleInformationTextsRequest request);

        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<string, Product>>> GetProductsByIdentifiersAsync(
            GetProductsByIdentifiersRequest request);

        /// <summary>
        /// The lone closing angle bracket on the next line only ends the generic argument list. The
        /// return type is still a Response of an IList of ProductCategoryInfo keyed by
        /// OrganizationalUnitToEntityKey.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductCategoryInfo>>>
            >
            GetProductsCategoryInfosAsync(GetProductsCategoryInfosRequest request);

        /// <summary>
        /// The count comes back as an int inside GetResult, not as a bare int.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<int>>> GetProductsCountAsync(
            GetProductsCountRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IReadOnlyList<KeyedResult<int, ProductDiscountInfo>>>>
            GetProductsDiscountInfosAsync(GetProductsDiscountInfosRequest request);

        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, ProductOverridablePropertiesModel>>> GetProductsOverridablePropertiesAsync(
            GetProductsOverridablePropertiesRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<List<KeyedResult<int, IReadOnlyList<SearchTag>>>>>
            GetProductsSearchTagsAsync(
                GetProductsSearchTagsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IReadOnlyList<KeyedResult<int, ProductWorkflowSetting>>>>
            GetProductsWorkflowSettingsAsync(GetProductsWorkflowSettingsRequest request);

        /// <summary>
        /// Each usage entry is keyed by product id and carries an EntityUsage parameterised by
        /// ProductUsageKind.
        /// </summary>
        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, EntityUsage<ProductUsageKind>>>> GetProductUsagesAsync(
            GetProductUsagesRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<List<ProductVariantItem>>> GetProductVariantItemsAsync(
            GetProductVariantItemsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<IList<RelatedProduct>>>> GetRelatedProductsAsync(
            GetRelatedProductsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<RestockProductInfosPageResult>> GetRestockProductInfosPageAsync(
            GetRestockProductInfosPageRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<GetResult<StockLocationsModel>>> GetStockLocationsForProductAsync(
            GetStockLocationsForProductRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<IList<SupplierProductIdentifier>>>
            GetSupplierProductIdentifiersAsync(GetSupplierProductIdentifiersRequest request);

        /// <summary>
        /// Returns a concrete List of ProductInfo with no keys, so callers cannot match entries to
        /// inputs by key.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<List<ProductInfo>>> GetUpdatedProductInfosAsync(
            GetUpdatedProductInfosRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<List<InventoryItemLookupResult>>> LookupInventoryAsync(
            LookupInventoryRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<List<ProductDescriptor>>> LookupProductsAsync(
            LookupProductsRequest request);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<List<ProductVariantItem>>> LookupProductVariantItemsAsync(
            LookupProductVariantItemsRequest request);

        /// <summary>
        /// Merge has its own result type, while the merge operation history is read separately
        /// through the two merge operation members above.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<MergeProductResult>> MergeProductAsync(
            MergeProductCommand command);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<ProductUpdateResult>> UpdateProductAsync(
            UpdateProductCommand command);

        /// <summary>
        /// Like the other cost price and settings updates below, it returns Unit: callers learn
        /// only the outcome from the wrapper and must re-read data to see new values.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<Unit>> UpdateProductCostPriceAsync(UpdateProductCostPriceCommand command);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<Unit>> UpdateProductPurchaseQuantitySettingsAsync(
            UpdateProductPurchaseQuantitySettingsCommand command);

        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<Unit>> UpdateProductsDefaultCostPriceAsync(
            UpdateProductsDefaultCostPriceCommand command);

        /// <summary>
        /// Pairs with GetProductsOverridablePropertiesAsync: read the keyed models there, then send
        /// changes through this command.
        /// </summary>
        [MustUseReturnValue]
        Task<Core.Contract.Api.Response.Response<Unit>> UpdateProductsOverridablePropertiesAsync(
            UpdateProductsOverridablePropertiesCommand command);
    }
}
