namespace Qualara.Financial.Web.ServiceClients {
    /// <summary>
    /// Create purchase order item's model update implementation.
    /// </summary>
    public class CreatePurchaseOrderItemModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.PurchaseOrder> {
        /// <summary>
        /// The expectedDeliveryDate.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset> ExpectedDeliveryDate { get; set; }
        /// <summary>
        /// The inventoryItemData.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.PurchaseItemInventoryData InventoryItemData { get; set; }
        /// <summary>
        /// The isExemptVat.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsExemptVat { get; set; }
        /// <summary>
        /// The location.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.StockLocation> Location { get; set; }
        /// <summary>
        /// The order.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> Order { get; set; }
        /// <summary>
        /// The packetsQuantity.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> PacketsQuantity { get; set; }
        /// <summary>
        /// The price.
        /// </summary>
        public required decimal Price { get; set; }
        /// <summary>
        /// The quantity.
        /// </summary>
        public required decimal Quantity { get; set; }
        /// <summary>
        /// The remark.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> Remark { get; set; }
        /// <summary>
        /// The saleItemReference.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SaleEntityItemReference> SaleItemReference { get; set; }
        /// <summary>
        /// The salesPrice.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<decimal?> SalesPrice { get; set; }
        /// <summary>
        /// The updateProductSalesPrice.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> UpdateProductSalesPrice { get; set; }
        /// <summary>
        /// The uuid.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Guid> Uuid { get; set; }
    }
    /// <summary>
    /// Create purchase order item's model update implementation.
    /// </summary>
    public class CreatePurchaseOrderItemModelUpdateInCurrency : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.PurchaseOrder> {
        /// <summary>
        /// The expectedDeliveryDate.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset> ExpectedDeliveryDate { get; set; }
        /// <summary>
        /// The inventoryItemData.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.PurchaseItemInventoryData InventoryItemData { get; set; }
        /// <summary>
        /// The isExemptVat.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsExemptVat { get; set; }
        /// <summary>
        /// The location.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.StockLocation> Location { get; set; }
        /// <summary>
        /// The order.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> Order { get; set; }
        /// <summary>
        /// The packetsQuantity.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> PacketsQuantity { get; set; }
        /// <summary>
        /// The priceInCurrency.
        /// </summary>
        public required decimal PriceInCurrency { get; set; }
        /// <summary>
        /// The quantity.
        /// </summary>
        public required decimal Quantity { get; set; }
        /// <summary>
        /// The remark.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> Remark { get; set; }
        /// <summary>
        /// The saleItemReference.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SaleEntityItemReference> SaleItemReference { get; set; }
        /// <summary>
        /// The salesPrice.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<decimal?> SalesPrice { get; set; }
        /// <summary>
        /// The updateProductSalesPrice.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> UpdateProductSalesPrice { get; set; }
        /// <summary>
        /// The uuid.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Guid> Uuid { get; set; }
    }
    /// <summary>
    /// Represents create result for purchase order.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("CreateResult: Id={Id}")]
    public class CreatePurchaseOrderResult {
        /// <summary>
        /// Gets and sets the check duplicates result for the created purchase order. Check customer document id for details.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.CheckFinancialEntityDuplicatesResult? CheckDuplicatesResult { get; set; }
        /// <summary>
        /// The result code of create purchase order results.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.CreatePurchaseOrderResultCode Code { get; set; }
        /// <summary>
        /// Id of the created purchase order. It's true when the creation is successful.
        /// </summary>
        public int Id { get; set; }
    }
    /// <summary>
    /// Create refund coupon withdraw command implementation.
    /// </summary>
    public class CreateRefundCouponWithdrawCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Financial.Web.ServiceClients.CreateRefundCouponWithdrawResult> {
        /// <summary>
        /// The amount.
        /// </summary>
        public required decimal Amount { get; set; }
        /// <summary>
        /// The description.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
        /// <summary>
        /// The kind.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.RefundCouponWithdrawKind Kind { get; set; }
        /// <summary>
        /// The refundCouponId.
        /// </summary>
        public required int RefundCouponId { get; set; }
        /// <summary>
        /// The registeredAt.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset> RegisteredAt { get; set; }
        /// <summary>
        /// The relatedEntityId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> RelatedEntityId { get; set; }
    }
    /// <summary>
    /// Result returned by CreateRefundCouponWithdraw.
    /// </summary>
    public class CreateRefundCouponWithdrawResult {
        /// <summary>
        /// 
        ///             The result.
        /// Creation is successful or failed due to the reason specified in the code.
        ///         
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.CreateRefundCouponWithdrawResultCode ResultCode { get; set; }
        /// <summary>
        /// 
        ///             The created withdraw data.
        /// Only returned when <see cref="ResultCode"/> is <see cref="Qualara.Financial.Web.ServiceClients.CreateRefundCouponWithdrawResultCode.Success"/>.
        ///         
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.RefundCouponWithdrawData? WithdrawData { get; set; }
    }
    /// <summary>
    /// Create rental exclusion command implementation.
    /// </summary>
    public class CreateRentalExclusionCommand : Qualara.Core.Contract.Api.Commands.ICommand {
        /// <summary>
        /// The instanceId.
        /// </summary>
        public required int InstanceId { get; set; }
        /// <summary>
        /// The isBusy.
        /// </summary>
        public required bool IsBusy { get; set; }
        /// <summary>
        /// The period.
        /// </summary>
        public required Qualara.Core.Contract.Api.Range<System.DateTimeOffset> Period { get; set; }
    }
    /// <summary>
    /// Create sales order attachment command implementation.
    /// </summary>
    public class CreateSalesOrderAttachmentCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.CreateResult> {
        /// <summary>
        /// The fileName.
        /// </summary>
        public required string FileName { get; set; }
        /// <summary>
        /// The mediaItemId.
        /// </summary>
        public required int MediaItemId { get; set; }
        /// <summary>
        /// The mimeType.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> MimeType { get; set; }
        /// <summary>
        /// List of model updates to be applied to the creation.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrderAttachment>> ModelUpdates { get; set; } = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Financial.Web.ServiceClients.SalesOrderAttachment>>();
        /// <summary>
        /// The ownerId.
        /// </summary>
        public required int OwnerId { get; set; }
        /// <summary>
        /// The title.
        /// </summary>
        public required string Title { get; set; }
    }
    /// <summary>
    /// Create sales order command implementation.
    /// </summary>
    public class CreateSalesOrderCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Financial.Web.ServiceClients.CreateSalesOrderResult> {
        /// <summary>
        /// The convertSource.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.FinancialEntityConvertSourceModel> ConvertSource { get; set; }
        /// <summary>
        /// The createReason.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SalesOrderCreationReason> CreateReason { get; set; }
        /// <summary>
        /// The identifier.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> Identifier { get; set; }
        /// <summary>
        /// List of model updates to be applied to the creation.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrder>> ModelUpdates { get; set; } = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Financial.Web.ServiceClients.SalesOrder>>();
        /// <summary>
        /// The operator.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.OperatorDescriptor> Operator { get; set; }
        /// <summary>
        /// The organizationalUnitId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
        /// <summary>
        /// The preventAutoReady.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> PreventAutoReady { get; set; }
        /// <summary>
        /// The salesOrderQuoteId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> SalesOrderQuoteId { get; set; }
        /// <summary>
        /// The salesOrderTypeId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> SalesOrderTypeId { get; set; }
        /// <summary>
        /// The uniqueId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Guid> UniqueId { get; set; }
    }
    /// <summary>
    /// Create sales order item's model update implementation.
    /// </summary>
    public class CreateSalesOrderItemModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrder> {
        /// <summary>
        /// The calculatedDiscount.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SaleItemCalculatedDiscountModel> CalculatedDiscount { get; set; }
        /// <summary>
        /// The causeReference.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> CauseReference { get; set; }
        /// <summary>
        /// The contraAccountSettings.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SaleContraAccountSettings> ContraAccountSettings { get; set; }
        /// <summary>
        /// The externalIdentifier.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> ExternalIdentifier { get; set; }
        /// <summary>
        /// The financialData.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesItemFinancialData FinancialData { get; set; }
        /// <summary>
        /// The fixedPriceGroup.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.FixedPriceGroup> FixedPriceGroup { get; set; }
        /// <summary>
        /// The forceSaleAsNew.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> ForceSaleAsNew { get; set; }
        /// <summary>
        /// The initialSaleIdentifier.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> InitialSaleIdentifier { get; set; }
        /// <summary>
        /// The internalNoteSource.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> InternalNoteSource { get; set; }
        /// <summary>
        /// The inventoryItemData.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesItemInventoryData InventoryItemData { get; set; }
        /// <summary>
        /// The isExemptVat.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsExemptVat { get; set; }
        /// <summary>
        /// The isFinancialDataChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsFinancialDataChangedManually { get; set; }
        /// <summary>
        /// The isLocationChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsLocationChangedManually { get; set; }
        /// <summary>
        /// The isPriceChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsPriceChangedManually { get; set; }
        /// <summary>
        /// The isProductInstancePurchase.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsProductInstancePurchase { get; set; }
        /// <summary>
        /// The location.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.StockLocation> Location { get; set; }
        /// <summary>
        /// The manualDiscountAmount.
        /// </summary>
        public decimal ManualDiscountAmount { get; set; }
        /// <summary>
        /// The order.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> Order { get; set; }
        /// <summary>
        /// The overpriceAmount.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<decimal?> OverpriceAmount { get; set; }
        /// <summary>
        /// The price.
        /// </summary>
        public required decimal Price { get; set; }
        /// <summary>
        /// The publicNoteSource.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> PublicNoteSource { get; set; }
        /// <summary>
        /// The quantity.
        /// </summary>
        public required decimal Quantity { get; set; }
        /// <summary>
        /// The relatedItem.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.RelatedItemData> RelatedItem { get; set; }
        /// <summary>
        /// The stateId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> StateId { get; set; }
        /// <summary>
        /// The suggestedNetPrice.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<decimal> SuggestedNetPrice { get; set; }
        /// <summary>
        /// The suggestedNetPriceBehaviorKind.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Inventory.Web.ServiceClients.SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }
        /// <summary>
        /// The uuid.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Guid> Uuid { get; set; }
    }
    /// <summary>
    /// Create sales order item's model update implementation.
    /// </summary>
    public class CreateSalesOrderItemModelUpdateInCurrency : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrder> {
        /// <summary>
        /// The calculatedDiscount.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SaleItemCalculatedDiscountModel> CalculatedDiscount { get; set; }
        /// <summary>
        /// The causeReference.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> CauseReference { get; set; }
        /// <summary>
        /// The contraAccountSettings.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SaleContraAccountSettings> ContraAccountSettings { get; set; }
        /// <summary>
        /// The externalIdentifier.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> ExternalIdentifier { get; set; }
        /// <summary>
        /// The financialData.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesItemFinancialData FinancialData { get; set; }
        /// <summary>
        /// The fixedPriceGroup.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.FixedPriceGroup> FixedPriceGroup { get; set; }
        /// <summary>
        /// The forceSaleAsNew.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> ForceSaleAsNew { get; set; }
        /// <summary>
        /// The initialSaleIdentifier.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> InitialSaleIdentifier { get; set; }
        /// <summary>
        /// The internalNoteSource.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> InternalNoteSource { get; set; }
        /// <summary>
        /// The inventoryItemData.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesItemInventoryData InventoryItemData { get; set; }
        /// <summary>
        /// The isExemptVat.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsExemptVat { get; set; }
        /// <summary>
        /// The isFinancialDataChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsFinancialDataChangedManually { get; set; }
        /// <summary>
        /// The isLocationChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsLocationChangedManually { get; set; }
        /// <summary>
        /// The isPriceChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsPriceChangedManually { get; set; }
        /// <summary>
        /// The isProductInstancePurchase.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsProductInstancePurchase { get; set; }
        /// <summary>
        /// The location.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.StockLocation> Location { get; set; }
        /// <summary>
        /// The manualDiscountAmount.
        /// </summary>
        public decimal ManualDiscountAmount { get; set; }
        /// <summary>
        /// The order.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> Order { get; set; }
        /// <summary>
        /// The overpriceAmount.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<decimal?> OverpriceAmount { get; set; }
        /// <summary>
        /// The priceInCurrency.
        /// </summary>
        public required decimal PriceInCurrency { get; set; }
        /// <summary>
        /// The publicNoteSource.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> PublicNoteSource { get; set; }
        /// <summary>
        /// The quantity.
        /// </summary>
        public required decimal Quantity { get; set; }
        /// <summary>
        /// The relatedItem.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.RelatedItemData> RelatedItem { get; set; }
        /// <summary>
        /// The stateId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> StateId { get; set; }
        /// <summary>
        /// The suggestedNetPrice.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<decimal> SuggestedNetPrice { get; set; }
        /// <summary>
        /// The suggestedNetPriceBehaviorKind.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Inventory.Web.ServiceClients.SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }
        /// <summary>
        /// The uuid.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Guid> Uuid { get; set; }
    }
    /// <summary>
    /// Create sales order item state command implementation.
    /// </summary>
    public class CreateSalesOrderItemStateCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.CreateResult> {
        /// <summary>
        /// The displayName.
        /// </summary>
        public required string DisplayName { get; set; }
        /// <summary>
        /// List of model updates to be applied to the creation.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrderItemState>> ModelUpdates { get; set; } = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Financial.Web.ServiceClients.SalesOrderItemState>>();
        /// <summary>
        /// The systemName.
        /// </summary>
        public required string SystemName { get; set; }
    }
    /// <summary>
    /// Create sales order main task command implementation.
    /// </summary>
    public class CreateSalesOrderMainTaskCommand : Qualara.Core.Contract.Api.Commands.ICommand {
        /// <summary>
        /// The salesOrderId.
        /// </summary>
        public required int SalesOrderId { get; set; }
    }
    /// <summary>
    /// Create sales order product rule command implementation.
    /// </summary>
    public class CreateSalesOrderProductRuleCommand : Qualara.Core.Contract.Api.Commands.ICommand {
        /// <summary>
        /// The displayName.
        /// </summary>
        public required string DisplayName { get; set; }
        /// <summary>
        /// List of model updates to be applied to the creation.
        /// </summary>
        public required System.Collections.Generic.IList<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrderProductRule>> ModelUpdates { get; set; }
    }
    /// <summary>
    /// Create sales order quote attachment command implementation.
    /// </summary>
    public class CreateSalesOrderQuoteAttachmentCommand : Qualara.Core.Contract.Api.Commands.ICommand {
        /// <summary>
        /// The fileName.
        /// </summary>
        public required string FileName { get; set; }
        /// <summary>
        /// The mediaItemId.
        /// </summary>
        public required int MediaItemId { get; set; }
        /// <summary>
        /// The mimeType.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> MimeType { get; set; }
        /// <summary>
        /// List of model updates to be applied to the creation.
        /// </summary>
        public required System.Collections.Generic.IList<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrderQuoteAttachment>> ModelUpdates { get; set; }
        /// <summary>
        /// The ownerId.
        /// </summary>
        public required int OwnerId { get; set; }
        /// <summary>
        /// The title.
        /// </summary>
        public required string Title { get; set; }
    }
    /// <summary>
    /// Create sales order quote command implementation.
    /// </summary>
    public class CreateSalesOrderQuoteCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Financial.Web.ServiceClients.CreateSalesOrderQuoteResult> {
        /// <summary>
        /// List of model updates to be applied to the creation.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrderQuote>> ModelUpdates { get; set; } = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Financial.Web.ServiceClients.SalesOrderQuote>>();
        /// <summary>
        /// The operator.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.OperatorDescriptor> Operator { get; set; }
        /// <summary>
        /// The organizationalUnitId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
        /// <summary>
        /// The salesOrderTypeId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> SalesOrderTypeId { get; set; }
        /// <summary>
        /// The uniqueId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Guid> UniqueId { get; set; }
    }
    /// <summary>
    /// Create sales order quote item's model update implementation.
    /// </summary>
    public class CreateSalesOrderQuoteItemModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrderQuote> {
        /// <summary>
        /// The calculatedDiscount.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SaleItemCalculatedDiscountModel> CalculatedDiscount { get; set; }
        /// <summary>
        /// The causeReference.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> CauseReference { get; set; }
        /// <summary>
        /// The contraAccountSettings.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SaleContraAccountSettings> ContraAccountSettings { get; set; }
        /// <summary>
        /// The financialData.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesItemFinancialData FinancialData { get; set; }
        /// <summary>
        /// The fixedPriceGroup.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.FixedPriceGroup> FixedPriceGroup { get; set; }
        /// <summary>
        /// The forceSaleAsNew.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> ForceSaleAsNew { get; set; }
        /// <summary>
        /// The initialSaleIdentifier.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> InitialSaleIdentifier { get; set; }
        /// <summary>
        /// The internalNoteSource.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> InternalNoteSource { get; set; }
        /// <summary>
        /// The inventoryItemData.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesItemInventoryData InventoryItemData { get; set; }
        /// <summary>
        /// The isExemptVat.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsExemptVat { get; set; }
        /// <summary>
        /// The isFinancialDataChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsFinancialDataChangedManually { get; set; }
        /// <summary>
        /// The isLocationChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsLocationChangedManually { get; set; }
        /// <summary>
        /// The isPriceChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsPriceChangedManually { get; set; }
        /// <summary>
        /// The isProductInstancePurchase.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsProductInstancePurchase { get; set; }
        /// <summary>
        /// The location.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.StockLocation> Location { get; set; }
        /// <summary>
        /// The manualDiscountAmount.
        /// </summary>
        public decimal ManualDiscountAmount { get; set; }
        /// <summary>
        /// The order.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> Order { get; set; }
        /// <summary>
        /// The overpriceAmount.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<decimal?> OverpriceAmount { get; set; }
        /// <summary>
        /// The price.
        /// </summary>
        public required decimal Price { get; set; }
        /// <summary>
        /// The publicNoteSource.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> PublicNoteSource { get; set; }
        /// <summary>
        /// The quantity.
        /// </summary>
        public required decimal Quantity { get; set; }
        /// <summary>
        /// The relatedItem.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.RelatedItemData> RelatedItem { get; set; }
        /// <summary>
        /// The stateId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> StateId { get; set; }
        /// <summary>
        /// The suggestedNetPrice.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<decimal> SuggestedNetPrice { get; set; }
        /// <summary>
        /// The suggestedNetPriceBehaviorKind.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Inventory.Web.ServiceClients.SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }
        /// <summary>
        /// The uuid.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Guid> Uuid { get; set; }
    }
    /// <summary>
    /// Create sales order quote item's model update implementation.
    /// </summary>
    public class CreateSalesOrderQuoteItemModelUpdateInCurrency : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrderQuote> {
        /// <summary>
        /// The calculatedDiscount.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SaleItemCalculatedDiscountModel> CalculatedDiscount { get; set; }
        /// <summary>
        /// The causeReference.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> CauseReference { get; set; }
        /// <summary>
        /// The contraAccountSettings.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.SaleContraAccountSettings> ContraAccountSettings { get; set; }
        /// <summary>
        /// The financialData.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesItemFinancialData FinancialData { get; set; }
        /// <summary>
        /// The fixedPriceGroup.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.FixedPriceGroup> FixedPriceGroup { get; set; }
        /// <summary>
        /// The forceSaleAsNew.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> ForceSaleAsNew { get; set; }
        /// <summary>
        /// The initialSaleIdentifier.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> InitialSaleIdentifier { get; set; }
        /// <summary>
        /// The internalNoteSource.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> InternalNoteSource { get; set; }
        /// <summary>
        /// The inventoryItemData.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesItemInventoryData InventoryItemData { get; set; }
        /// <summary>
        /// The isExemptVat.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsExemptVat { get; set; }
        /// <summary>
        /// The isFinancialDataChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsFinancialDataChangedManually { get; set; }
        /// <summary>
        /// The isLocationChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsLocationChangedManually { get; set; }
        /// <summary>
        /// The isPriceChangedManually.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsPriceChangedManually { get; set; }
        /// <summary>
        /// The isProductInstancePurchase.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsProductInstancePurchase { get; set; }
        /// <summary>
        /// The location.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.StockLocation> Location { get; set; }
        /// <summary>
        /// The manualDiscountAmount.
        /// </summary>
        public decimal ManualDiscountAmount { get; set; }
        /// <summary>
        /// The order.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> Order { get; set; }
        /// <summary>
        /// The overpriceAmount.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<decimal?> OverpriceAmount { get; set; }
        /// <summary>
        /// The priceInCurrency.
        /// </summary>
        public required decimal PriceInCurrency { get; set; }
        /// <summary>
        /// The publicNoteSource.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> PublicNoteSource { get; set; }
        /// <summary>
        /// The quantity.
        /// </summary>
        public required decimal Quantity { get; set; }
        /// <summary>
        /// The relatedItem.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Financial.Web.ServiceClients.RelatedItemData> RelatedItem { get; set; }
        /// <summary>
        /// The stateId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> StateId { get; set; }
        /// <summary>
        /// The suggestedNetPrice.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<decimal> SuggestedNetPrice { get; set; }
        /// <summary>
        /// The suggestedNetPriceBehaviorKind.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Inventory.Web.ServiceClients.SuggestedNetPriceBehaviorKind?> SuggestedNetPriceBehaviorKind { get; set; }
        /// <summary>
        /// The uuid.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Guid> Uuid { get; set; }
    }
    /// <summary>
    /// Represents create result for sales order quote.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("CreateResult: Id={Id}")]
    public class CreateSalesOrderQuoteResult {
        /// <summary>
        /// Gets and sets the check duplicates result for the created sales order quote. Check customer document id for details.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.CheckFinancialEntityDuplicatesResult? CheckDuplicatesResult { get; set; }
        /// <summary>
        /// The result code of create sales order quote results.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.CreateSalesOrderQuoteResultCode Code { get; set; }
        /// <summary>
        /// Id of the created sales order quote. It's true when the creation is successful.
        /// </summary>
        public int Id { get; set; }
    }
    /// <summary>
    /// Represents create result for sales order.
    /// </summary>
    public class CreateSalesOrderResult {
        /// <summary>
        /// Gets and sets the check duplicates result for the created sales order. Check customer document id for details.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.CheckFinancialEntityDuplicatesResult? CheckDuplicatesResult { get; set; }
        /// <summary>
        /// The result code of create sales order result.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.CreateSalesOrderResultCode Code { get; set; }
        /// <summary>
        /// Failed stock allocations.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.FailedStockAllocations? FailedAllocations { get; set; }
        /// <summary>
        /// Created sales order reference
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.SalesOrderReference SalesOrder { get; set; }
    }
    /// <summary>
    /// Create sales order task for logging work command implementation.
    /// </summary>
    public class CreateSalesOrderTaskForLoggingWorkCommand : Qualara.Core.Contract.Api.Commands.ICommand {
        /// <summary>
        /// The salesOrderId.
        /// </summary>
        public required int SalesOrderId { get; set; }
        /// <summary>
        /// The taskTypeId.
        /// </summary>
        public required int TaskTypeId { get; set; }
    }
    /// <summary>
    /// Create sales order task type setup command implementation.
    /// </summary>
    public class CreateSalesOrderTaskTypeSetupCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.CreateResult> {
        /// <summary>
        /// List of model updates to be applied to the creation.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrderTaskTypeSetup>> ModelUpdates { get; set; } = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Financial.Web.ServiceClients.SalesOrderTaskTypeSetup>>();
        /// <summary>
        /// The taskTypeId.
        /// </summary>
        public required int TaskTypeId { get; set; }
    }
    /// <summary>
    /// Create sales order type command implementation.
    /// </summary>
    public class CreateSalesOrderTypeCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.CreateResult> {
        /// <summary>
        /// The displayName.
        /// </summary>
        public required string DisplayName { get; set; }
        /// <summary>
        /// The isDefault.
        /// </summary>
        public required bool IsDefault { get; set; }
        /// <summary>
        /// List of model updates to be applied to the creation.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesOrderType>> ModelUpdates { get; set; } = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Financial.Web.ServiceClients.SalesOrderType>>();
        /// <summary>
        /// The systemName.
        /// </summary>
        public required string SystemName { get; set; }
    }
    /// <summary>
    /// Create sales subscription attachment command implementation.
    /// </summary>
    public class CreateSalesSubscriptionAttachmentCommand : Qualara.Core.Contract.Api.Commands.ICommand {
        /// <summary>
        /// The fileName.
        /// </summary>
        public required string FileName { get; set; }
        /// <summary>
        /// The mediaItemId.
        /// </summary>
        public required int MediaItemId { get; set; }
        /// <summary>
        /// The mimeType.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> MimeType { get; set; }
        /// <summary>
        /// The salesSubscriptionId.
        /// </summary>
        public required int SalesSubscriptionId { get; set; }
        /// <summary>
        /// The title.
        /// </summary>
        public required string Title { get; set; }
    }
    /// <summary>
    /// Create sales subscription command implementation.
    /// </summary>
    public class CreateSalesSubscriptionCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.CreateResult> {
        /// <summary>
        /// The displayName.
        /// </summary>
        public required string DisplayName { get; set; }
        /// <summary>
        /// The invoicingSettings.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesSubscriptionInvoicingSettingsUpdate InvoicingSettings { get; set; }
        /// <summary>
        /// The kind.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesSubscriptionKind Kind { get; set; }
        /// <summary>
        /// List of model updates to be applied to the creation.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Financial.Web.ServiceClients.SalesSubscription>> ModelUpdates { get; set; } = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Financial.Web.ServiceClients.SalesSubscription>>();
        /// <summary>
        /// The organizationalUnitId.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
        /// <summary>
        /// The period.
        /// </summary>
        public required Qualara.Financial.Web.ServiceClients.SalesSubscriptionPeriodKind Period { get; set; }
        /// <summary>
        /// The systemName.
        /// </summary>
        public required string SystemName { get; set; }
    }
    /// <summary>
    /// Create shipment command.
    /// </summary>
    public class CreateShipmentCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Financial.Web.ServiceClients.CreateShipmentResult> {
        /// <summary>
        /// The saleOrderId.
        /// </summary>
        public required int SaleOrderId { get; set; }
        /// <summary>
        /// The shippingMethodId.
        /// </summary>
        public required int ShippingMethodId { get; set; }
        /// <summary>
        /// The shippingTotalWeight.
        /// </summary>
        public required Qualara.Core.Contract.Api.Units.Weight ShippingTotalWeight { get; set; }
    }
    /// <summary>
    /// Result returned by the CreateShipment command.
    /// </summary>
    public class CreateShipmentResult {
        /// <summary>
        /// The configuration error
        /// </summary>
        public string? Error { get; set; }
        /// <summary>
        /// The result kind.
        /// </summary>
        public Qualara.Financial.Web.ServiceClients.CreateShipmentResultKind ResultKind { get; set; }
    }
}
