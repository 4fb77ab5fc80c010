using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Interface for API service client (asynchronous), implementing version 1 of product category API.
/// </summary>
public interface IProductCategoryApiServiceAsyncClient : IProductCategoryApiServiceClient
{
	/// <summary>
	/// Represents a request to check if product categories are valid.
	/// </summary>
	/// <returns>The result of checking if product categories are valid.</returns>
	[MustUseReturnValue]
	Task<Response<IList<KeyedResult<int, ProductCategoryValidationResult>>>> CheckProductCategoriesValidAsync(CheckProductCategoriesValidRequest request);

	/// <summary>
	/// Represents a request to copy all product categories overridable properties.
	/// </summary>
	/// <returns>The result of copying all product categories overridable properties.</returns>
	[MustUseReturnValue]
	Task<Response<Unit>> CopyAllProductCategoriesOverridablePropertiesAsync(CopyAllProductCategoriesOverridablePropertiesCommand command);

	/// <summary>
	/// Copies product category.
	/// </summary>
	/// <returns>The result of copying product category.</returns>
	[MustUseReturnValue]
	Task<Response<int>> CopyProductCategoryAsync(CopyProductCategoryCommand command);

	/// <summary>
	/// Creates product category.
	/// </summary>
	/// <returns>The result of creating product category.</returns>
	[MustUseReturnValue]
	Task<Response<int>> CreateProductCategoryAsync(CreateProductCategoryCommand command);

	/// <summary>
	/// Deletes product category.
	/// </summary>
	/// <returns>The result of deleting product category.</returns>
	[MustUseReturnValue]
	Task<Response<MarkAsDeletedResultCode>> DeleteProductCategoryAsync(DeleteProductCategoryCommand command);

	/// <summary>
	/// Represents a request to get child product categories.
	/// </summary>
	/// <returns>The result of getting child product categories.</returns>
	[MustUseReturnValue]
	Task<Response<IList<ProductCategory>>> GetChildProductCategoriesAsync(GetChildProductCategoriesRequest request);

	/// <summary>
	/// Represents a request to get child product categories count.
	/// </summary>
	/// <returns>The result of getting child product categories count.</returns>
	[MustUseReturnValue]
	Task<Response<Dictionary<int, int>>> GetChildProductCategoriesCountAsync(GetChildProductCategoriesCountRequest request);

	/// <summary>
	/// Represents a request to get child product category infos.
	/// </summary>
	/// <returns>The result of getting child product category infos.</returns>
	[MustUseReturnValue]
	Task<Response<IList<ProductCategoryInfo>>> GetChildProductCategoryInfosAsync(GetChildProductCategoryInfosRequest request);

	/// <summary>
	/// Represents a request to get product categories.
	/// </summary>
	/// <returns>The result of getting product categories.</returns>
	[MustUseReturnValue]
	Task<Response<IList<ProductCategory>>> GetProductCategoriesAsync(GetProductCategoriesRequest request);

	/// <summary>
	/// Gets product categories by identifiers.
	/// </summary>
	/// <param name="request">Request to get product categories by identifiers.</param>
	/// <returns>The result of getting product categories by identifiers.</returns>
	[MustUseReturnValue]
	Task<Response<IList<KeyedResult<string, ProductCategory>>>> GetProductCategoriesByIdentifiersAsync(GetProductCategoriesByIdentifiersRequest request);

	/// <summary>
	/// Represents a request to get product category infos.
	/// </summary>
	/// <returns>The result of getting product category infos.</returns>
	[MustUseReturnValue]
	Task<Response<IList<ProductCategoryInfo>>> GetProductCategoriesInfosAsync(GetProductCategoriesInfosRequest request);

	/// <summary>
	/// Represents a request to get product category.
	/// </summary>
	/// <returns>The result of getting product category.</returns>
	[MustUseReturnValue]
	Task<Response<GetResult<ProductCategory>>> GetProductCategoryAsync(GetProductCategoryRequest request);

	/// <summary>
	/// Gets product category audit logs page.
	/// </summary>
	/// <param name="request">Request to get product category audit logs page.</param>
	/// <returns>Result of getting product category audit logs page.</returns>
	[MustUseReturnValue]
	Task<Response<GetAuditLogPageResult>> GetProductCategoryAuditLogsPageAsync(GetProductCategoryAuditLogsPageRequest request);

	/// <summary>
	/// Represents a request to get product category by identifier.
	/// </summary>
	/// <returns>The result of getting product category by identifier.</returns>
	[MustUseReturnValue]
	Task<Response<GetResult<ProductCategory>>> GetProductCategoryByIdentifierAsync(GetProductCategoryByIdentifierRequest request);

	/// <summary>
	/// Represents a request to get product category info.
	/// </summary>
	/// <returns>The result of getting product category info.</returns>
	[MustUseReturnValue]
	Task<Response<GetResult<ProductCategoryInfo>>> GetProductCategoryInfoAsync(GetProductCategoryInfoRequest request);

	/// <summary>
	/// Represents a method for getting product category usage.
	/// </summary>
	/// <param name="request">Request for getting product category usage.</param>
	/// <returns>Result of getting product category usage.</returns>
	[MustUseReturnValue]
	Task<Response<GetResult<EntityUsage<ProductCategoryUsageKind>>>> GetProductCategoryUsageAsync(GetProductCategoryUsageRequest request);

	/// <summary>
	/// Represents a request to get root product categories.
	/// </summary>
	/// <returns>The result of getting root product categories.</returns>
	[MustUseReturnValue]
	Task<Response<IList<ProductCategory>>> GetRootProductCategoriesAsync(GetRootProductCategoriesRequest request);

	/// <summary>
	/// Represents a request to get root product category infos.
	/// </summary>
	/// <returns>The result of getting root product category infos.</returns>
	[MustUseReturnValue]
	Task<Response<IList<ProductCategoryInfo>>> GetRootProductCategoryInfosAsync(GetRootProductCategoryInfosRequest request);

	/// <summary>
	/// Represents a request to check if product category is abstract.
	/// </summary>
	/// <returns>The result of checking if product category is abstract.</returns>
	[MustUseReturnValue]
	Task<Response<bool>> IsProductCategoryAbstractAsync(IsProductCategoryAbstractRequest request);

	/// <summary>
	/// Represents a request to check if product category is enabled.
	/// </summary>
	/// <returns>The result of checking if product category is enabled.</returns>
	[MustUseReturnValue]
	Task<Response<bool>> IsProductCategoryEnabledAsync(IsProductCategoryEnabledRequest request);

	/// <summary>
	/// Represents a request to check if product category identifier is unique.
	/// </summary>
	/// <returns>The result of checking if product category identifier is unique.</returns>
	[MustUseReturnValue]
	Task<Response<bool>> IsProductCategoryIdentifierUniqueAsync(IsProductCategoryIdentifierUniqueRequest request);

	/// <summary>
	/// Represents a request to check if product category name is unique.
	/// </summary>
	/// <returns>The result of checking if product category name is unique.</returns>
	[MustUseReturnValue]
	Task<Response<bool>> IsProductCategoryNameUniqueAsync(IsProductCategoryNameUniqueRequest request);

	/// <summary>
	/// Searches product category descriptors by set of conditions.
	/// </summary>
	/// <param name="request">Request to search product category descriptor results.</param>
	/// <returns>List of search results in product category descriptor format.</returns>
	[MustUseReturnValue]
	Task<Response<List<ProductCategoryEntityDescriptor>>> LookupProductCategoriesAsync(LookupProductCategoriesRequest request);

	/// <summary>
	/// Updates product category.
	/// </summary>
	/// <returns>The result of updating product category.</returns>
	[MustUseReturnValue]
	Task<Response<Unit>> UpdateProductCategoryAsync(UpdateProductCategoryCommand command);
}
