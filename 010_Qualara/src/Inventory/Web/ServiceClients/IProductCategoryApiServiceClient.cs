using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Interface for API service client, implementing version 1 of product category API.
/// </summary>
public interface IProductCategoryApiServiceClient
{
	/// <summary>
	/// Represents a request to check if product categories are valid.
	/// </summary>
	/// <returns>The result of checking if product categories are valid.</returns>
	[MustUseReturnValue]
	Response<IList<KeyedResult<int, ProductCategoryValidationResult>>> CheckProductCategoriesValid(CheckProductCategoriesValidRequest request);

	/// <summary>
	/// Represents a request to copy all product categories overridable properties.
	/// </summary>
	/// <returns>The result of copying all product categories overridable properties.</returns>
	[MustUseReturnValue]
	Response<Unit> CopyAllProductCategoriesOverridableProperties(CopyAllProductCategoriesOverridablePropertiesCommand command);

	/// <summary>
	/// Copies product category.
	/// </summary>
	/// <returns>The result of copying product category.</returns>
	[MustUseReturnValue]
	Response<int> CopyProductCategory(CopyProductCategoryCommand command);

	/// <summary>
	/// Creates product category.
	/// </summary>
	/// <returns>The result of creating product category.</returns>
	[MustUseReturnValue]
	Response<int> CreateProductCategory(CreateProductCategoryCommand command);

	/// <summary>
	/// Deletes product category.
	/// </summary>
	/// <returns>The result of deleting product category.</returns>
	[MustUseReturnValue]
	Response<MarkAsDeletedResultCode> DeleteProductCategory(DeleteProductCategoryCommand command);

	/// <summary>
	/// Represents a request to get child product categories.
	/// </summary>
	/// <returns>The result of getting child product categories.</returns>
	[MustUseReturnValue]
	Response<IList<ProductCategory>> GetChildProductCategories(GetChildProductCategoriesRequest request);

	/// <summary>
	/// Represents a request to get child product categories count.
	/// </summary>
	/// <returns>The result of getting child product categories count.</returns>
	[MustUseReturnValue]
	Response<Dictionary<int, int>> GetChildProductCategoriesCount(GetChildProductCategoriesCountRequest request);

	/// <summary>
	/// Represents a request to get child product category infos.
	/// </summary>
	/// <returns>The result of getting child product category infos.</returns>
	[MustUseReturnValue]
	Response<IList<ProductCategoryInfo>> GetChildProductCategoryInfos(GetChildProductCategoryInfosRequest request);

	/// <summary>
	/// Represents a request to get product categories.
	/// </summary>
	/// <returns>The result of getting product categories.</returns>
	[MustUseReturnValue]
	Response<IList<ProductCategory>> GetProductCategories(GetProductCategoriesRequest request);

	/// <summary>
	/// Gets product categories by identifiers.
	/// </summary>
	/// <param name="request">Request to get product categories by identifiers.</param>
	/// <returns>The result of getting product categories by identifiers.</returns>
	[MustUseReturnValue]
	Response<IList<KeyedResult<string, ProductCategory>>> GetProductCategoriesByIdentifiers(GetProductCategoriesByIdentifiersRequest request);

	/// <summary>
	/// Represents a request to get product category infos.
	/// </summary>
	/// <returns>The result of getting product category infos.</returns>
	[MustUseReturnValue]
	Response<IList<ProductCategoryInfo>> GetProductCategoriesInfos(GetProductCategoriesInfosRequest request);

	/// <summary>
	/// Represents a request to get product category.
	/// </summary>
	/// <returns>The result of getting product category.</returns>
	[MustUseReturnValue]
	Response<GetResult<ProductCategory>> GetProductCategory(GetProductCategoryRequest request);

	/// <summary>
	/// Gets product category audit logs page.
	/// </summary>
	/// <param name="request">Request to get product category audit logs page.</param>
	/// <returns>Result of getting product category audit logs page.</returns>
	[MustUseReturnValue]
	Response<GetAuditLogPageResult> GetProductCategoryAuditLogsPage(GetProductCategoryAuditLogsPageRequest request);

	/// <summary>
	/// Represents a request to get product category by identifier.
	/// </summary>
	/// <returns>The result of getting product category by identifier.</returns>
	[MustUseReturnValue]
	Response<GetResult<ProductCategory>> GetProductCategoryByIdentifier(GetProductCategoryByIdentifierRequest request);

	/// <summary>
	/// Represents a request to get product category info.
	/// </summary>
	/// <returns>The result of getting product category info.</returns>
	[MustUseReturnValue]
	Response<GetResult<ProductCategoryInfo>> GetProductCategoryInfo(GetProductCategoryInfoRequest request);

	/// <summary>
	/// Represents a method for getting product category usage.
	/// </summary>
	/// <param name="request">Request for getting product category usage.</param>
	/// <returns>Result of getting product category usage.</returns>
	[MustUseReturnValue]
	Response<GetResult<EntityUsage<ProductCategoryUsageKind>>> GetProductCategoryUsage(GetProductCategoryUsageRequest request);

	/// <summary>
	/// Represents a request to get root product categories.
	/// </summary>
	/// <returns>The result of getting root product categories.</returns>
	[MustUseReturnValue]
	Response<IList<ProductCategory>> GetRootProductCategories(GetRootProductCategoriesRequest request);

	/// <summary>
	/// Represents a request to get root product category infos.
	/// </summary>
	/// <returns>The result of getting root product category infos.</returns>
	[MustUseReturnValue]
	Response<IList<ProductCategoryInfo>> GetRootProductCategoryInfos(GetRootProductCategoryInfosRequest request);

	/// <summary>
	/// Represents a request to check if product category is abstract.
	/// </summary>
	/// <returns>The result of checking if product category is abstract.</returns>
	[MustUseReturnValue]
	Response<bool> IsProductCategoryAbstract(IsProductCategoryAbstractRequest request);

	/// <summary>
	/// Represents a request to check if product category is enabled.
	/// </summary>
	/// <returns>The result of checking if product category is enabled.</returns>
	[MustUseReturnValue]
	Response<bool> IsProductCategoryEnabled(IsProductCategoryEnabledRequest request);

	/// <summary>
	/// Represents a request to check if product category identifier is unique.
	/// </summary>
	/// <returns>The result of checking if product category identifier is unique.</returns>
	[MustUseReturnValue]
	Response<bool> IsProductCategoryIdentifierUnique(IsProductCategoryIdentifierUniqueRequest request);

	/// <summary>
	/// Represents a request to check if product category name is unique.
	/// </summary>
	/// <returns>The result of checking if product category name is unique.</returns>
	[MustUseReturnValue]
	Response<bool> IsProductCategoryNameUnique(IsProductCategoryNameUniqueRequest request);

	/// <summary>
	/// Searches product category descriptors by set of conditions.
	/// </summary>
	/// <param name="request">Request to search product category descriptor results.</param>
	/// <returns>List of search results in product category descriptor format.</returns>
	[MustUseReturnValue]
	Response<List<ProductCategoryEntityDescriptor>> LookupProductCategories(LookupProductCategoriesRequest request);

	/// <summary>
	/// Updates product category.
	/// </summary>
	/// <returns>The result of updating product category.</returns>
	[MustUseReturnValue]
	Response<Unit> UpdateProductCategory(UpdateProductCategoryCommand command);
}
