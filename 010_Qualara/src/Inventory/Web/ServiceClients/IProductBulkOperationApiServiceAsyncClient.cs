/*
 * Declares Task-returning calls that start, cancel and query bulk operations over many products.
 * The fourteen starting methods, all the Bulk methods plus
 * CreateDeleteOrDisableProductBulkOperationAsync, each return CreateBulkOperationResult, so one
 * result handler can serve every kind of bulk change. Cancelling returns its own
 * CancelBulkOperationResult, and status is read through a separate request that returns
 * BulkOperationStatus inside GetResult. Every member must be awaited before its Response can be
 * inspected.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductBulkOperationApiServiceAsyncClient : IProductBulkOperationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkAddProductLocationToProductsAsync(BulkAddProductLocationToProductsCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkAddSearchTagsToProductsAsync(BulkAddSearchTagsToProductsCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkAddUsedProductLocationsToProductsAsync(BulkAddUsedProductLocationsToProductsCommand command);

        /// <summary>
        /// This clear is limited to interval prices of one organizational unit, while
        /// BulkClearProductSalesPricesAsync takes its own command with no such qualifier in its
        /// type.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkClearIntervalProductSalesPricesForOrganizationalUnitAsync(BulkClearIntervalProductSalesPricesForOrganizationalUnitCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkClearProductSalesPricesAsync(BulkClearProductSalesPricesCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkCopyProductSalesPricesAsync(BulkCopyProductSalesPricesCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkDeleteProductsAsync(BulkDeleteProductsCommand command);

        /// <summary>
        /// Disabling and enabling are separate commands that return the same result type, so
        /// reversing a bulk disable means starting a second operation.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkDisableProductsAsync(BulkDisableProductsCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkEnableProductsAsync(BulkEnableProductsCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkMarkProductsPhasedOutAsync(BulkMarkProductsPhasedOutCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkRemoveSearchTagsFromProductsAsync(BulkRemoveSearchTagsFromProductsCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkSetCurrentSalesPriceTypeAsync(BulkSetCurrentSalesPriceTypeCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> BulkToggleIntervalSalesPriceIsApplicableAsync(BulkToggleIntervalSalesPriceIsApplicableCommand command);

        /// <summary>
        /// Cancellation takes a command and reports a CancelBulkOperationResult rather than Unit,
        /// so the caller gets a specific outcome back.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CancelBulkOperationResult>> CancelProductBulkOperationAsync(CancelProductBulkOperationCommand command);

        /// <summary>
        /// This shares CreateBulkOperationResult with BulkDeleteProductsAsync and
        /// BulkDisableProductsAsync while taking its own command type.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> CreateDeleteOrDisableProductBulkOperationAsync(CreateDeleteOrDisableProductBulkOperationCommand command);

        /// <summary>
        /// Status is wrapped in GetResult inside Response, the same double wrapper that single
        /// reads use in the product client.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<BulkOperationStatus>>> GetProductBulkOperationStatusAsync(GetProductBulkOperationStatusRequest request);
    }
}
