using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Interface for API service client, implementing version 1 of product bulk operation API.
/// </summary>
public interface IProductBulkOperationApiServiceClient
{
	/// <summary>
	/// Represents a method for bulk operation to add product locations to products.
	/// </summary>
	/// <param name="command">Command to bulk add product location to products.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkAddProductLocationToProducts(BulkAddProductLocationToProductsCommand command);

	/// <summary>
	/// Represents a method for bulk operation to add search tags to products.
	/// </summary>
	/// <param name="command">Command to bulk add search tags to products.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkAddSearchTagsToProducts(BulkAddSearchTagsToProductsCommand command);

	/// <summary>
	/// Represents a method for bulk operation to add used product locations to products.
	/// </summary>
	/// <param name="command">Command to bulk add used product locations to products.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkAddUsedProductLocationsToProducts(BulkAddUsedProductLocationsToProductsCommand command);

	/// <summary>
	/// Represents a method for bulk operation to clear interval product sales prices for organizational unit.
	/// </summary>
	/// <param name="command">Command to bulk clear interval product sales prices for organizational unit.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkClearIntervalProductSalesPricesForOrganizationalUnit(BulkClearIntervalProductSalesPricesForOrganizationalUnitCommand command);

	/// <summary>
	/// Represents a method for bulk operation to clear sales prices from products.
	/// </summary>
	/// <param name="command">Command to bulk clear sales prices from products.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkClearProductSalesPrices(BulkClearProductSalesPricesCommand command);

	/// <summary>
	/// Represents a method for bulk operation to copy sales prices from products.
	/// </summary>
	/// <param name="command">Command to bulk copy sales prices from products.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkCopyProductSalesPrices(BulkCopyProductSalesPricesCommand command);

	/// <summary>
	/// Represents a method for bulk operation to delete products.
	/// </summary>
	/// <param name="command">Command to bulk delete products.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkDeleteProducts(BulkDeleteProductsCommand command);

	/// <summary>
	/// Represents a method for bulk operation to disable products.
	/// </summary>
	/// <param name="command">Command to bulk disable products.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkDisableProducts(BulkDisableProductsCommand command);

	/// <summary>
	/// Represents a method for bulk operation to enable products.
	/// </summary>
	/// <param name="command">Command to bulk enable products.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkEnableProducts(BulkEnableProductsCommand command);

	/// <summary>
	/// Represents a method for bulk operation to mark products as phased out.
	/// </summary>
	/// <param name="command">Command to bulk mark products as phased out.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkMarkProductsPhasedOut(BulkMarkProductsPhasedOutCommand command);

	/// <summary>
	/// Represents a method for bulk operation to remove search tags from products.
	/// </summary>
	/// <param name="command">Command to bulk remove search tags from products.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkRemoveSearchTagsFromProducts(BulkRemoveSearchTagsFromProductsCommand command);

	/// <summary>
	/// Represents a method for bulk operation to set current sales price type.
	/// </summary>
	/// <param name="command">Command to bulk set current sales price type.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkSetCurrentSalesPriceType(BulkSetCurrentSalesPriceTypeCommand command);

	/// <summary>
	/// Represents a method for bulk operation to toggle interval sales price is applicable.
	/// </summary>
	/// <param name="command">Command to bulk toggle interval sales price is applicable.</param>
	/// <returns>Create bulk operation result.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> BulkToggleIntervalSalesPriceIsApplicable(BulkToggleIntervalSalesPriceIsApplicableCommand command);

	/// <summary>
	/// Represents a method to cancel product bulk operation on server.
	/// </summary>
	/// <param name="command">Command for canceling bulk operation.</param>
	/// <returns>Result of canceling bulk operation.</returns>
	[MustUseReturnValue]
	Response<CancelBulkOperationResult> CancelProductBulkOperation(CancelProductBulkOperationCommand command);

	/// <summary>
	/// Represents a method to create bulk operation to delete or disable products by filter.
	/// </summary>
	/// <param name="command">Command for creating bulk operation to delete or disable products.</param>
	/// <returns>The result of creating bulk operation.</returns>
	[MustUseReturnValue]
	Response<CreateBulkOperationResult> CreateDeleteOrDisableProductBulkOperation(CreateDeleteOrDisableProductBulkOperationCommand command);

	/// <summary>
	/// Method for getting product bulk operation status from server.
	/// </summary>
	/// <param name="request">Request to get product bulk operation status from server.</param>
	/// <returns>Result of getting product bulk operation status from server.</returns>
	[MustUseReturnValue]
	Response<GetResult<BulkOperationStatus>> GetProductBulkOperationStatus(GetProductBulkOperationStatusRequest request);
}
