/*
 * Declares the asynchronous contract that inventory web code uses to reach the product instance
 * API. Every member takes one command or request object and returns a Task whose result wraps the
 * payload in Response or ResponseList. Members taking a Command type sit beside members taking a
 * Request type, and each call stands alone: no shared state or call order is declared here. The
 * interface adds these Task-returning members on top of IProductInstanceApiServiceClient, so one
 * implementing class serves both contracts.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// An implementing class must also supply every member of IProductInstanceApiServiceClient, so
    /// a caller holding this interface reaches the inherited members as well as the Task-returning
    /// ones below.
    /// </summary>
    public interface IProductInstanceApiServiceAsyncClient : IProductInstanceApiServiceClient
    {
        /// <summary>
        /// Every member carries MustUseReturnValue. The Response inside the returned Task is the
        /// only value handed back, so discarding the Task loses both the completion signal and the
        /// result.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<AddCostsToProductInstanceResult>> AddCostsToProductInstanceAsync(AddCostsToProductInstanceCommand command);

        /// <summary>
        /// Unit is the payload when a call hands back nothing beyond the Response itself; callers
        /// still await the Task to observe completion.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> AdjustInstanceRemainingStockValueAsync(AdjustInstanceRemainingStockValueCommand command);

        /// <summary>
        /// Cancelling and reading status use their own command and request types, while the two
        /// create methods below return CreateBulkOperationResult; all three result types come from
        /// the BulkOperations.Models namespace.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CancelBulkOperationResult>> CancelProductInstanceBulkOperationAsync(CancelProductInstanceBulkOperationCommand command);

        /// <summary>
        /// The bool sits inside Response, so the answer is read from the Response payload rather
        /// than from the Task itself.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<bool>> CheckProductInstanceHasInventoryEntriesAsync(CheckProductInstanceHasInventoryEntriesRequest request);

        [MustUseReturnValue]
        Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> ClearProductInstanceSalesPriceAsync(ClearProductInstanceSalesPriceCommand command);

        [MustUseReturnValue]
        Task<Response<ProductInstanceCreateResult>> CreateProductInstanceAsync(CreateProductInstanceCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> CreateRecalculateCommunicationWorkflowMessagesOperationAsync(CreateRecalculateCommunicationWorkflowMessagesOperationCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> CreateSettingProductInstanceSalesPriceBulkOperationAsync(CreateSettingProductInstanceSalesPriceBulkOperationCommand command);

        /// <summary>
        /// Delete hands back a bare DeleteResultCode, while DiscardProductInstanceAsync below wraps
        /// its code in CommandResult, so code handling both must unwrap them differently.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>> DeleteProductInstanceAsync(DeleteProductInstanceCommand command);

        [MustUseReturnValue]
        Task<Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<DiscardProductInstanceResultCode>>> DiscardProductInstanceAsync(DiscardProductInstanceCommand command);

        [MustUseReturnValue]
        Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> EnqueueResetInstanceActualStockOrganizationalUnitAsync(EnqueueResetInstanceActualStockOrganizationalUnitCommand command);

        [MustUseReturnValue]
        Task<Response<GenerateProductInstancesResult>> GenerateProductInstancesAsync(GenerateProductInstancesCommand command);

        /// <summary>
        /// This returns ResponseList rather than Response of a list, and each item is a KeyedResult
        /// with an int key. A caller can therefore pair each print model with the key it belongs to
        /// instead of relying on position.
        /// </summary>
        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, InitialProductInstancePrintModel>>>
            GetInitialProductInstancePrintModelsAsync(GetInitialProductInstancePrintModelsRequest request);

        [MustUseReturnValue]
        Task<Response<PlaceInstanceCostOnStockPendingRequisitionsCount>>
            GetPlaceInstanceCostOnStockPendingRequisitionsCountAsync(GetPlaceInstanceCostOnStockPendingRequisitionsCountRequest request);

        /// <summary>
        /// GetProductInstanceAsync, GetProductInstanceByIdentifierAsync and
        /// GetProductInstanceBySerialNumberAsync all return Response of GetResult of
        /// ProductInstance, so one handler can process the result of any of the three lookups.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<ProductInstance>>> GetProductInstanceAsync(GetProductInstanceRequest request);

        [MustUseReturnValue]
        Task<Response<List<KeyedResult<int, CommunicationWorkflowType>>>>
            GetProductInstanceActualCommunicationWorkflowTypesAsync(GetProductInstanceActualCommunicationWorkflowTypesRequest request);

        [MustUseReturnValue]
        Task<Response<ProductInstanceAddressPage>> GetProductInstanceAddressPageAsync(GetProductInstanceAddressPageRequest request);

        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, ProductInstanceAttributesInfo>>>
            GetProductInstanceAttributesAsync(GetProductInstanceAttributesRequest request);

        /// <summary>
        /// Bulk operation status comes back inside GetResult, the same wrapper used by the
        /// single-item reads.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<BulkOperationStatus>>> GetProductInstanceBulkOperationStatusAsync(GetProductInstanceBulkOperationStatusRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductInstance>>> GetProductInstanceByIdentifierAsync(GetProductInstanceByIdentifierRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductInstance>>> GetProductInstanceBySerialNumberAsync(GetProductInstanceBySerialNumberRequest request);

        /// <summary>
        /// GetProductInstanceCostRecordsAsync hands back IList, whose interface allows adding and
        /// removing items. GetProductInstanceCostRecordsBySourceAsync below hands back
        /// IReadOnlyList, which offers no mutating members.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<ProductInstanceCostRecord>>> GetProductInstanceCostRecordsAsync(GetProductInstanceCostRecordsRequest request);

        [MustUseReturnValue]
        Task<Response<IReadOnlyList<ProductInstanceCostRecord>>> GetProductInstanceCostRecordsBySourceAsync(GetProductInstanceCostRecordsBySourceRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductInstanceDescriptor>>> GetProductInstanceDescriptorAsync(GetProductInstanceDescriptorRequest request);

        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, ProductInstanceDescriptor>>>>
            GetProductInstanceDescriptorsAsync(GetProductInstanceDescriptorsRequest request);

        [MustUseReturnValue]
        Task<Response<IList<ProductInstanceHistoricRecord>>>
            GetProductInstanceHistoricRecordsAsync(GetProductInstanceHistoricRecordsRequest request);

        [MustUseReturnValue]
        Task<Response<ProductInstanceIdsPageResult>> GetProductInstanceIdsPageAsync(GetProductInstanceIdsPageRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductInstanceInfo>>>
            GetProductInstanceInfoAsync(GetProductInstanceInfoRequest request);

        [MustUseReturnValue]
        Task<Response<ProductInstanceInfoPageResult>> GetProductInstanceInfoPageAsync(GetProductInstanceInfoPageRequest request);

        [MustUseReturnValue]
        Task<Response<IList<ProductInstanceInfo>>>
            GetProductInstanceInfosAsync(GetProductInstanceInfosRequest request);

        /// <summary>
        /// Unlike the int-keyed batch reads, results here are keyed by
        /// OrganizationalUnitToEntityKey, so one product instance can appear once per
        /// organizational-unit key.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<OrganizationalUnitToEntityKey, ProductInstanceInfo>>>>
            GetProductInstanceInfosByOrganizationalUnitsAsync(GetProductInstanceInfosByOrganizationalUnitsRequest request);

        [MustUseReturnValue]
        Task<Response<ProductInstanceInstalmentSummaryResult>>
            GetProductInstanceInstalmentSummaryAsync(GetProductInstanceInstalmentSummaryRequest request);

        [MustUseReturnValue]
        Task<Response<ProductInstanceLastSellingCostPrice>>
            GetProductInstanceLastSellingCostPriceAsync(GetProductInstanceLastSellingCostPriceRequest request);

        [MustUseReturnValue]
        Task<Response<ProductInstancePageResult>>
            GetProductInstancePageAsync(GetProductInstancePageRequest request);

        [MustUseReturnValue]
        Task<Response<IReadOnlyList<InstanceRelatedProduct>>>
            GetProductInstanceRelatedProductsAsync(GetProductInstanceRelatedProductsRequest request);

        /// <summary>
        /// Booked info is keyed by int like the other batch reads. A caller should match entries by
        /// key rather than assume the list follows the order of the request.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, ProductInstanceBookedInfo>>>>
            GetProductInstancesBookedInfoAsync(GetProductInstancesBookedInfoRequest request);

        /// <summary>
        /// Identifier lookups are keyed by string, and they are returned as ResponseList rather
        /// than as Response of IList like GetProductInstancesByIdsAsync.
        /// </summary>
        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<string, ProductInstance>>>
            GetProductInstancesByIdentifiersAsync(GetProductInstancesByIdentifiersRequest request);

        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, ProductInstance>>>>
            GetProductInstancesByIdsAsync(GetProductInstancesByIdsRequest request);

        [MustUseReturnValue]
        Task<Response<IList<ProductInstanceDescriptor>>>
            GetProductInstancesByOwnerAsync(GetProductInstancesByOwnerRequest request);

        /// <summary>
        /// The count is a plain int inside Response, so a count above int.MaxValue cannot be
        /// represented by this contract.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<int>>
            GetProductInstancesCountAsync(GetProductInstancesCountRequest request);

        [MustUseReturnValue]
        Task<Response<IList<ProductInstanceStockValue>>>
            GetProductInstancesStockValueAsync(GetProductInstancesStockValueRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductInstanceStatistics>>>
            GetProductInstanceStatisticsAsync(GetProductInstanceStatisticsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<EntityUsage<ProductInstanceUsageKind>>>> GetProductInstanceUsageAsync(GetProductInstanceUsageRequest request);

        /// <summary>
        /// The three uniqueness checks for identifier, registration number and serial number share
        /// one shape: a dedicated request type and a Response of bool.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<bool>> IsProductInstanceIdentifierUniqueAsync(IsProductInstanceIdentifierUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsProductInstanceRegistrationNumberUniqueAsync(IsProductInstanceRegistrationNumberUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsProductInstanceSerialNumberUniqueAsync(IsProductInstanceSerialNumberUniqueRequest request);

        /// <summary>
        /// Both lookup methods return the concrete List type rather than an interface, unlike most
        /// other list-returning members here.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<List<ProductInstanceDescriptor>>>
            LookupProductInstancesAsync(LookupProductInstancesRequest request);

        [MustUseReturnValue]
        Task<Response<List<ProductInstanceDescriptor>>>
            LookupProductInstancesByProductAsync(LookupProductInstancesByProductRequest request);

        /// <summary>
        /// Members returning Unit give the caller no data back. Any follow-up state has to be read
        /// through one of the Get members afterwards.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> MarkProductInstancesServicePerformedAsync(MarkProductInstancesServicePerformedCommand command);

        [MustUseReturnValue]
        Task<Response<NotifyProductInstancesPurchasedResult>> NotifyProductInstancesPurchasedAsync(NotifyProductInstancesPurchasedCommand command);

        [MustUseReturnValue]
        Task<Response<NotifyProductInstancesSoldResult>> NotifyProductInstancesSoldAsync(NotifyProductInstancesSoldCommand command);

        /// <summary>
        /// The overprice regulation hands back a result code directly inside Response, without the
        /// CommandResult wrapper used for discard and undo.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<RegulateProductInstanceOverpriceResultCode>> RegulateProductInstanceOverpriceAsync(RegulateProductInstanceOverpriceCommand command);

        [MustUseReturnValue]
        Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> ResetAttributeValuesToProductsAsync(ResetAttributeValuesToProductsCommand command);

        [MustUseReturnValue]
        Task<Response<Qualara.Core.Contract.Api.Response.Result.Unit>> SetProductInstanceSalesPriceAsync(SetProductInstanceSalesPriceCommand command);

        /// <summary>
        /// CommandResult is written unqualified here but resolves through the using directive for
        /// the Result namespace to the same generic type that DiscardProductInstanceAsync names in
        /// full. Each call carries its own result-code type argument.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CommandResult<UndoProductInstanceDiscardingResultCode>>> UndoProductInstanceDiscardingAsync(UndoProductInstanceDiscardingCommand command);

        /// <summary>
        /// Update returns UpdateProductInstanceResult, a type separate from the
        /// ProductInstanceCreateResult returned by CreateProductInstanceAsync, so code handling
        /// both calls cannot share one result type.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<UpdateProductInstanceResult>> UpdateProductInstanceAsync(UpdateProductInstanceCommand command);
    }
}
