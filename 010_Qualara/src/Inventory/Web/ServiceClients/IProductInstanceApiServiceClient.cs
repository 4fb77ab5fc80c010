using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductInstanceApiServiceClient
    {
        #region Cost Management

        /// <summary>
        /// Enqueues a reset of ProductInstances' ActualStockPrice and ActualStockPriceCurrencyId 
        /// for the specified organizational unit. Returns immediately after queuing the background job.
        /// </summary>
        [MustUseReturnValue]
        Response<Core.Contract.Api.Response.Result.Unit>
            EnqueueResetInstanceActualStockOrganizationalUnit(EnqueueResetInstanceActualStockOrganizationalUnitCommand command);

        /// <summary>
        /// Adds cost records to a specific product instance.
        /// </summary>
        [MustUseReturnValue]
        Response<AddCostsToProductInstanceResult> AddCostsToProductInstance(
            AddCostsToProductInstanceCommand command);

        /// <summary>
        /// Gets all cost records for a specific product instance.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<ProductInstanceCostRecord>> GetProductInstanceCostRecords(
            GetProductInstanceCostRecordsRequest request);

        /// <summary>
        /// Gets cost records for a specific product instance by source.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IReadOnlyList<ProductInstanceCostRecord>> GetProductInstanceCostRecordsBySource(
            GetProductInstanceCostRecordsBySourceRequest request);

        #endregion
     
        /// <summary>
        /// Checks whether a product instance identifier is unique within the specified tenant.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsProductInstanceIdentifierUnique(
            IsProductInstanceIdentifierUniqueRequest request);

        /// <summary>
        /// Checks whether a product registration number is unique within the specified tenant.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsProductInstanceRegistrationNumberUnique(
            IsProductInstanceRegistrationNumberUniqueRequest request);

        /// <summary>
        /// Checks whether a product instance serial number is unique within the specified tenant.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsProductInstanceSerialNumberUnique(
            IsProductInstanceSerialNumberUniqueRequest request);
       
        /// <summary>
        /// Gets product instances that have bookings associated with them.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, ProductInstanceBookedInfo>>> GetProductInstancesBookedInfo(
            GetProductInstancesBookedInfoRequest request);

        /// <summary>
        /// Retrieves statistical information about product instances, such as counts by state or other metrics.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ProductInstanceStatistics>> GetProductInstanceStatistics(
            GetProductInstanceStatisticsRequest request);

        /// <summary>
        /// Retrieves the usage of a product instance.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductInstanceUsageKind>>> GetProductInstanceUsage(
            GetProductInstanceUsageRequest request);

        /// <summary>
        /// Queries product instances based on specified filter and sorting parameters.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductInstanceInfoPageResult> GetProductInstanceInfoPage(
            GetProductInstanceInfoPageRequest request);

        /// <summary>
        /// Retrieves a page of product instances.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductInstancePageResult> GetProductInstancePage(
            GetProductInstancePageRequest request);

        /// <summary>
        /// Retrieves a page of product instance addresses.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductInstanceAddressPage> GetProductInstanceAddressPage(
            GetProductInstanceAddressPageRequest request);

        /// <summary>
        /// Retrieves information about multiple product instances.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<ProductInstanceInfo>> GetProductInstanceInfos(
            GetProductInstanceInfosRequest request);

        /// <summary>
        /// Retrieves product instances by their organizational unit to entity key mappings.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<Qualara.Core.Contract.Api.OrganizationalUnits.OrganizationalUnitToEntityKey, ProductInstanceInfo>>> GetProductInstanceInfosByOrganizationalUnits(
            GetProductInstanceInfosByOrganizationalUnitsRequest request);

        /// <summary>
        /// Queries product instances based on specified filter and paging parameters, returning only their IDs.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductInstanceIdsPageResult> GetProductInstanceIdsPage(
            GetProductInstanceIdsPageRequest request);

        /// <summary>
        /// Gets the count of product instances matching the specified filter.
        /// </summary>
        [MustUseReturnValue]
        Response<int> GetProductInstancesCount(
            GetProductInstancesCountRequest request);

        /// <summary>
        /// Regulates product instance overprice by updating instance prices based on configured tolerance rules.
        /// </summary>
        [MustUseReturnValue]
        Response<RegulateProductInstanceOverpriceResultCode> RegulateProductInstanceOverprice(
            RegulateProductInstanceOverpriceCommand command);

        /// <summary>
        /// Gets the instalment summary for a specific product instance.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductInstanceInstalmentSummaryResult> GetProductInstanceInstalmentSummary(
            GetProductInstanceInstalmentSummaryRequest request);

        /// <summary>
        /// Retrieves relationships between a product instance and its related products.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IReadOnlyList<InstanceRelatedProduct>> GetProductInstanceRelatedProducts(
            GetProductInstanceRelatedProductsRequest request);

        /// <summary>
        /// Gets the count of ProductInstances of a Tenant which are pending a requisition in an OrganizationalUnit for placing default instance cost on stock.
        /// </summary>
        [MustUseReturnValue]
        Response<PlaceInstanceCostOnStockPendingRequisitionsCount> GetPlaceInstanceCostOnStockPendingRequisitionsCount(
            GetPlaceInstanceCostOnStockPendingRequisitionsCountRequest request);

        /// <summary>
        /// Gets the last selling price (from the most recent invoice) for a product instance's product in a specific currency.
        /// Returns the price converted from the invoice's currency to the target currency.
        /// </summary>
        [MustUseReturnValue]
        Response<ProductInstanceLastSellingCostPrice> GetProductInstanceLastSellingCostPrice(
            GetProductInstanceLastSellingCostPriceRequest request);

        /// <summary>
        /// Gets the stock values for product instances.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<ProductInstanceStockValue>> GetProductInstancesStockValue(
            GetProductInstancesStockValueRequest request);

        /// <summary>
        /// Gets the actual communication workflow types for a list of product instances.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.List<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, CommunicationWorkflowType>>> GetProductInstanceActualCommunicationWorkflowTypes(
            GetProductInstanceActualCommunicationWorkflowTypesRequest request);

        /// <summary>
        /// Creates a new product instance and integrates it into the system with optional outgoing invoice creation.
        /// </summary>
        [MustUseReturnValue]
        Core.Contract.Api.Response.Response<ProductInstanceCreateResult> CreateProductInstance(CreateProductInstanceCommand command);

        /// <summary>
        /// Updates an existing product instance with new values.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<UpdateProductInstanceResult> UpdateProductInstance(
            UpdateProductInstanceCommand command);

        /// <summary>
        /// Deletes an existing product instance from the system.
        /// </summary>
        [MustUseReturnValue]
        Core.Contract.Api.Response.Response <Core.Contract.Api.Response.Result.DeleteResultCode>
            DeleteProductInstance(DeleteProductInstanceCommand command);

        /// <summary>
        /// Discards a product instance by marking it as discarded or reverting the sale if already sold.
        /// </summary>
        [MustUseReturnValue]
        Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.CommandResult<DiscardProductInstanceResultCode>>
            DiscardProductInstance(DiscardProductInstanceCommand command);

        /// <summary>
        /// Undoes a product instance discarding by reverting the discarded status and restoring the instance and outgoing invoice to their previous states.
        /// </summary>
        [MustUseReturnValue]
        Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.CommandResult<UndoProductInstanceDiscardingResultCode>>
            UndoProductInstanceDiscarding(UndoProductInstanceDiscardingCommand command);

        /// <summary>
        /// Sets the sales price for a product instance. If the instance is already sold, also updates the related outgoing invoice.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.Unit> SetProductInstanceSalesPrice(
            SetProductInstanceSalesPriceCommand command);

        /// <summary>
        /// Clears the sales price for a product instance. If the instance is already sold, also clears the related outgoing invoice.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.Unit> ClearProductInstanceSalesPrice(
            ClearProductInstanceSalesPriceCommand command);

        /// <summary>
        /// Generates multiple product instances for a product with incremental serial numbers.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<GenerateProductInstancesResult> GenerateProductInstances(
            GenerateProductInstancesCommand command);


        /// <summary>
        /// Creates an enqueued batch that resets attribute values on product instances based on the sales volume and value of each attribute entry timeframe.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>
            ResetAttributeValuesToProducts(ResetAttributeValuesToProductsCommand command);

        /// <summary>
        /// Adjusts the remaining stock value of a product instance.
        /// </summary>
        [MustUseReturnValue]
        Response<Core.Contract.Api.Response.Result.Unit> AdjustInstanceRemainingStockValue(
            AdjustInstanceRemainingStockValueCommand command);

        /// <summary>
        /// Creates a background bulk operation to recalculate and resend communication workflow messages 
        /// based on the actual communication workflow types of the filtered product instances.
        /// Send transactions created before the specified date will be recalculated.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.BulkOperations.Models.CreateBulkOperationResult> CreateRecalculateCommunicationWorkflowMessagesOperation(
            CreateRecalculateCommunicationWorkflowMessagesOperationCommand command);

        /// <summary>
        /// Checks whether a product instance has inventory adjustment entries.
        /// Checks Instance Units and tables referencing InventoryId.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<bool>
            CheckProductInstanceHasInventoryEntries(CheckProductInstanceHasInventoryEntriesRequest request);

        /// <summary>
        /// Creates a bulk operation to set the sales price for a filtered set of product instances.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.BulkOperations.Models.CreateBulkOperationResult>
            CreateSettingProductInstanceSalesPriceBulkOperation(CreateSettingProductInstanceSalesPriceBulkOperationCommand command);

        /// <summary>
        /// Cancels a product instance bulk operation. Only operations in pending or in-progress status can be cancelled.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.BulkOperations.Models.CancelBulkOperationResult> CancelProductInstanceBulkOperation(
            CancelProductInstanceBulkOperationCommand command);

        /// <summary>
        /// Gets the current status and progress of a product instance bulk operation.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Core.Contract.BulkOperations.Models.BulkOperationStatus>> GetProductInstanceBulkOperationStatus(GetProductInstanceBulkOperationStatusRequest request);

        /// <summary>
        /// Retrieves a product instance by its ID.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ProductInstance>>
            GetProductInstance(GetProductInstanceRequest request);

        /// <summary>
        /// Retrieves comprehensive information about a product instance by its ID, including product details, serial number, current state, warehouse location, reserved stock, safety stock, sales price, and invoice information.
        /// </summary>
        [MustUseReturnValue]
        Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ProductInstanceInfo>> GetProductInstanceInfo(
            GetProductInstanceInfoRequest request);


        /// <summary>
        /// Retrieves comprehensive information about a product instance by its serial number, including product details, serial number, current state, warehouse location, reserved stock, safety stock, sales price, and invoice information.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ProductInstance>>
            GetProductInstanceBySerialNumber(GetProductInstanceBySerialNumberRequest request);

        /// <summary>
        /// Retrieves comprehensive information about a product instance by its identifier, including product details, serial number, current state, warehouse location, reserved stock, safety stock, sales price, and invoice information.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ProductInstance>>
            GetProductInstanceByIdentifier(GetProductInstanceByIdentifierRequest request);

        /// <summary>
        /// Retrieves all product instances associated with the specified owner.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<ProductInstanceDescriptor>> GetProductInstancesByOwner(
            GetProductInstancesByOwnerRequest request);

        /// <summary>
        /// Retrieves multiple product instances by their identifiers.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, ProductInstance>>> GetProductInstancesByIds(
            GetProductInstancesByIdsRequest request);

        /// <summary>
        /// Retrieves multiple product instances by their identifiers.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.ResponseList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<string, ProductInstance>> GetProductInstancesByIdentifiers(
            GetProductInstancesByIdentifiersRequest request);

        /// <summary>
        /// Retrieves attributes of product instances.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.ResponseList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, ProductInstanceAttributesInfo>> GetProductInstanceAttributes(
            GetProductInstanceAttributesRequest request);

        /// <summary>
        /// Retrieves detailed information about a product instance, including product details, serial number, current state, warehouse location, and communication workflow status, for communication and instalment workflows.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ProductInstanceDescriptor>> GetProductInstanceDescriptor(
            GetProductInstanceDescriptorRequest request);

        /// <summary>
        /// Retrieves multiple product instances by their identifiers with detailed information including product details, serial number, current state, and warehouse location.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, ProductInstanceDescriptor>>> GetProductInstanceDescriptors(
            GetProductInstanceDescriptorsRequest request);

        /// <summary>
        /// Retrieves the complete history of a product instance, including all changes to its state, location, prices, and other attributes over time.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.IList<ProductInstanceHistoricRecord>> GetProductInstanceHistoricRecords(
            GetProductInstanceHistoricRecordsRequest request);

        /// <summary>
        /// Generates printable label data for multiple product instances in the specified QR-Code format.
        /// </summary>
        [MustUseReturnValue]
        Qualara.Core.Contract.Api.Response.ResponseList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, InitialProductInstancePrintModel>> GetInitialProductInstancePrintModels(
            GetInitialProductInstancePrintModelsRequest request);

        /// <summary>
        /// Looks up product instances based on specified criteria, optionally including rental information.
        /// When includeRentalInfo is true, returns InstanceRentalInfo which includes current ReservationRental/ClientContact details.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.List<ProductInstanceDescriptor>> LookupProductInstances(
            LookupProductInstancesRequest request);


        /// <summary>
        /// Looks up product instances by product, optionally including rental information.
        /// </summary>
        [MustUseReturnValue]
        Response<System.Collections.Generic.List<ProductInstanceDescriptor>> LookupProductInstancesByProduct(
            LookupProductInstancesByProductRequest request);

        /// <summary>
        /// Marks product instances as having service performed at the current date for unsold instances.
        /// </summary>
        [MustUseReturnValue]
        Response<Core.Contract.Api.Response.Result.Unit> MarkProductInstancesServicePerformed(
            MarkProductInstancesServicePerformedCommand command);

        /// <summary>
        /// Notifies the system that product instances have been purchased and stock has been added. Completes product requisitions, updates transaction pending counts, and protects incoming invoices.
        /// </summary>
        [MustUseReturnValue]
        Response<NotifyProductInstancesPurchasedResult> NotifyProductInstancesPurchased(
            NotifyProductInstancesPurchasedCommand command);

        /// <summary>
        /// Notifies the system that product instances have been sold and stock has been added. Completes product demands in the same OrganizationalUnit, updates transaction pending counts, and protects outgoing invoices.
        /// </summary>
        [MustUseReturnValue]
        Response<NotifyProductInstancesSoldResult> NotifyProductInstancesSold(
            NotifyProductInstancesSoldCommand command);
    }
}
