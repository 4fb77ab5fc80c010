#pragma warning disable 108 // Hide inherited member.
#pragma warning disable 114 // Hide inherited member.
#pragma warning disable 472 // Comparison always false

namespace Qualara.Inventory.Web.ServiceClients {
    
    using System = global::System;

    /// <summary>
    /// Represents a command that creates a new stock number series.
    /// </summary>
    public class CreateStockNumberSeriesCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<int>
    {
        /// <summary>
        /// Required forces an assignment but does not stop a null or empty string at compile time.
        /// </summary>
        public required string DisplayName { get; set; }
    
        /// <summary>
        /// Required only forces the caller to assign a value. Null is still accepted and is
        /// distinct from leaving the property out.
        /// </summary>
        public required System.Nullable<int> EndNumber { get; set; }
    
        /// <summary>
        /// Required, so every creation must supply an explicit value here.
        /// </summary>
        public required int Identifier { get; set; }
    
        public required InventoryNumberSeriesKind Kind { get; set; }
    
        /// <summary>
        /// Optional lets an unset value be told apart from an explicit one. Leaving it unset is not
        /// the same as sending zero.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
    
        /// <summary>
        /// Required, and nothing in this contract checks it against EndNumber.
        /// </summary>
        public required int StartNumber { get; set; }
    
    }

    /// <summary>
    /// The create stock product instance draft command.
    /// </summary>
    public class CreateStockProductInstanceDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<int>, Qualara.Core.Contract.Api.Batching.IMayDependOnInputCommand<StockDraftEntryReference>
    {
        /// <summary>
        /// Starts ModelUpdates as an empty list so callers can add updates straight away without a
        /// null check.
        /// </summary>
        public CreateStockProductInstanceDraftCommand()
        {
            // An empty list means the draft is created with no extra model updates applied.
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockProductInstanceDraft>>();
        }
    
        /// <summary>
        /// Gets or sets the model update.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockProductInstanceDraft>> ModelUpdates { get; set; }
    
        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public required string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the stock draft entry id. The value could be empty if the product instance is
        /// part of bundle or supplement.
        /// </summary>
        public int StockDraftEntryId { get; set; }
    }

    /// <summary>
    /// Stock transfer create command.
    /// </summary>
    public class CreateStockTransferCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<CreateStockTransferResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<CreateStockTransferResult>
    {
        /// <summary>
        /// Gets or sets the <see cref="StockTransferCreationCriteria"/>.
        /// </summary>
        public required StockTransferCreationCriteria Criteria { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether is a Click and Collect transfer
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<bool> IsClickAndCollect { get; set; }
    
    }

    /// <summary>
    /// Create a new draft entry container for stock transfers. It takes the properties of the <see cref="StockTransferDraft"/> that need to be set specifically for
    /// every entry. Other properties are copied from the input command.
    /// </summary>
    public class CreateStockTransferDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.CreateResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.CreateResult>
    {
        /// <summary>
        /// Starts ModelUpdates as an empty list so an object initializer only has to set the
        /// required members.
        /// </summary>
        public CreateStockTransferDraftCommand()
        {
            // An empty list means no per-entry StockTransferDraft properties are changed beyond
            // the command's own values.
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockTransferDraft>>();
        }
    
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public required string DisplayName { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether generate accounting entries.
        /// </summary>
        public required bool GenerateAccountingEntries { get; set; }
    
        /// <summary>
        /// Gets or sets the model updates.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockTransferDraft>> ModelUpdates { get; set; }
    }

    /// <summary>
    /// Creates a new stock transfer entry.
    /// </summary>
    public class CreateStockTransferEntryCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.CreateResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.CreateResult>
    {
        /// <summary>
        /// Starts ModelUpdates as an empty list, because it is the only collection member here and
        /// is not marked required.
        /// </summary>
        public CreateStockTransferEntryCommand()
        {
            // An empty list means the entry is created from the required members alone.
            this.ModelUpdates = new System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockTransferEntry>>();
        }
    
        /// <summary>
        /// Gets or sets the cost price.
        /// </summary>
        public required decimal CostPrice { get; set; }
    
        /// <summary>
        /// Gets or sets the quantity of products to be transferred.
        /// </summary>
        public required decimal Count { get; set; }
    
        /// <summary>
        /// Gets or sets the customer actor id.
        /// </summary>
        public required System.Nullable<int> CustomerActorId { get; set; }
    
        /// <summary>
        /// Gets or sets the destination location id.
        /// </summary>
        public required int DestinationLocationId { get; set; }
    
        /// <summary>
        /// Gets or sets the destination organizational unit id.
        /// </summary>
        public required int DestinationOrganizationalUnitId { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether it is sales price changed manually.
        /// </summary>
        public required bool IsSalesPriceChangedManually { get; set; }
    
        /// <summary>
        /// Gets or sets the model updates.
        /// </summary>
        public System.Collections.Generic.List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockTransferEntry>> ModelUpdates { get; set; }
    
        /// <summary>
        /// Gets or sets the sales price.
        /// </summary>
        public required decimal SalesPrice { get; set; }
    
        /// <summary>
        /// Gets or sets the sales price kind.
        /// </summary>
        public required StockTransferEntrySalesPriceKind SalesPriceKind { get; set; }
    
        /// <summary>
        /// Gets or sets the source location id.
        /// </summary>
        public required int SourceLocationId { get; set; }
    
        /// <summary>
        /// Gets or sets the source organizational unit id.
        /// </summary>
        public required int SourceOrganizationalUnitId { get; set; }
    
        /// <summary>
        /// Gets or sets the stock date.
        /// </summary>
        public required System.DateTimeOffset StockDate { get; set; }
    
        /// <summary>
        /// Gets or sets the stock item.
        /// </summary>
        public required StockItem StockItem { get; set; }
    
        /// <summary>
        /// Gets or sets the stock transfer draft id.
        /// </summary>
        public required int StockTransferDraftId { get; set; }
    
        /// <summary>
        /// Gets or sets the supplier actor id.
        /// </summary>
        public required System.Nullable<int> SupplierActorId { get; set; }
    
    }

    /// <summary>
    /// The create stock transfer result.
    /// </summary>
    public class CreateStockTransferResult 
    {
        /// <summary>
        /// Starts the list empty so a result that reports no units can still be enumerated without
        /// a null check.
        /// </summary>
        public CreateStockTransferResult()
        {
            // An empty list means no organizational unit was reported with a wrong setup. It does
            // not on its own mean the transfer succeeded, so check Code for that.
            this.OrganizationalUnitIdsWithWrongSetup = new System.Collections.Generic.List<int>();
        }
    
        /// <summary>
        /// Gets or sets the result code.
        /// </summary>
        public CreateStockTransferResultCode Code { get; set; }
    
        /// <summary>
        /// Gets or sets the organizational units which have the transfer without stock setup.
        /// </summary>
        public System.Collections.Generic.IList<int> OrganizationalUnitIdsWithWrongSetup { get; set; }
    
        /// <summary>
        /// Gets or sets the transfer entries with missing stock.
        /// </summary>
        public TransferEntriesWithMissingStock TransferEntriesWithMissingStock { get; set; }
    
        /// <summary>
        /// Gets or sets the transfer operation id.
        /// </summary>
        public System.Nullable<int> TransferOperationId { get; set; }
    }

    /// <summary>
    /// Gets the currency info.
    /// </summary>
    public class CurrencyInfo 
    {
        /// <summary>
        /// Gets or sets the exchange rate.
        /// </summary>
        public System.Nullable<decimal> ExchangeRate { get; set; }
    
        /// <summary>
        /// Gets or sets the system name.
        /// </summary>
        public string SystemName { get; set; }
    }

    /// <summary>
    /// Current sales price.
    /// </summary>
    public class CurrentSalesPriceInfo 
    {
        /// <summary>
        /// Gets or sets the current SalesPriceTypeId if regular sales price is selected. This value is updated only
        /// if <see cref="IsIntervalPriceSelected"/> is true and price adjustment is approved.
        /// </summary>
        public System.Nullable<int> CurrentOrdinalSalesPriceTypeId { get; set; }
    
        /// <summary>
        /// Gets or sets the SalesPriceTypeId if interval price is selected. This property contains SalesPriceTypeId with acknowledged
        /// price adjustment if there was a failing interval price selected before.
        /// </summary>
        public System.Nullable<int> CurrentSalesPriceTypeId { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating the interval price is overriden due to interval price was not approved.
        /// in case of overriden ineterval price with regular price <see cref="IsIntervalPriceSelected"/> is set to False.
        /// </summary>
        public bool IsIntervalPriceOverriden { get; set; }
    
        /// <summary>
        /// Gets or sets a value indicating whether is a product with interval price and it is currently selected.
        /// </summary>
        public bool IsIntervalPriceSelected { get; set; }
    
        /// <summary>
        /// Gets or sets the ordinal sales price.
        /// </summary>
        public decimal OrdinalSalesPrice { get; set; }
    
        /// <summary>
        /// Gets or sets the recommended sales price after discounts are applied.
        /// Only for supplemented products
        /// </summary>
        public System.Nullable<decimal> RecommendedSalesPriceWithDiscounts { get; set; }
    
        /// <summary>
        /// This is the only member without its own summary. Read it before relying on the price
        /// values in this result.
        /// </summary>
        public GetCurrentProductSalesPriceResultCode ResultCode { get; set; }
    
        /// <summary>
        /// Gets or sets the sales price.
        /// </summary>
        public decimal SalesPrice { get; set; }
    }

    /// <summary>
    /// Message sent to customer for workflow steps.
    /// This message is serialized in db and thus cannot be changed
    /// </summary>
    public class CustomerMessage 
    {
        /// <summary>
        /// This type is stored in serialized form, so renaming or retyping any member here breaks
        /// reading of messages already saved.
        /// </summary>
        public int CustomerId { get; set; }
    
        /// <summary>
        /// Serialized together with the rest of the message, so changes to this member's type also
        /// affect stored data.
        /// </summary>
        public Qualara.Communication.Web.ServiceClients.MessageInfo Email { get; set; }
    
        /// <summary>
        /// Kept as part of the stored shape. Changing or renumbering enum values changes how saved
        /// messages are read back.
        /// </summary>
        public CommunicationKind Kind { get; set; }
    
        /// <summary>
        /// Nullable, so stored messages may have no organizational unit.
        /// </summary>
        public System.Nullable<int> OrganizationUnitId { get; set; }
    
        /// <summary>
        /// Plain int, so a message saved without this value reads back as zero rather than null.
        /// </summary>
        public int ProductInstanceId { get; set; }
    
        /// <summary>
        /// Plain int, so a missing value reads back as zero.
        /// </summary>
        public int ReportId { get; set; }
    
        /// <summary>
        /// Nullable, so stored messages may have no report tag.
        /// </summary>
        public System.Nullable<int> ReportTagId { get; set; }
    
        /// <summary>
        /// Serialized as part of the stored message shape, like Email.
        /// </summary>
        public SmsMessage SmsMessage { get; set; }
    
        /// <summary>
        /// Plain int, so a missing value reads back as zero.
        /// </summary>
        public int WorkflowStepId { get; set; }
    }

    /// <summary>
    /// Customer phone.
    /// </summary>
    public class CustomerPhone 
    {
        /// <summary>
        /// Gets or sets the country code.
        /// </summary>
        public string CountryCode { get; set; }
    
        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        public string Number { get; set; }
    }

    /// <summary>
    /// Command to decline blocked cost price adjustments.
    /// </summary>
    public class DeclineBlockedCostPriceAdjustmentsCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Gets or sets the blocked cost price adjustment criteria.
        /// </summary>
        public required BlockedCostPriceAdjustmentCriteria Criteria { get; set; }
    }

    /// <summary>
    /// Notification that Default Product Locations used for a marketplace NewProductAdvertisement got modified. 
    /// </summary>
    public class DefaultProductLocationsChangedMessage : Qualara.Core.Contract.Api.Messaging.IMessage, Qualara.Core.Contract.Api.IPolymorphicModel
    {

        /// <summary>
        /// Part of the IMessage shape that is sent to other modules, so the member names must stay
        /// stable.
        /// </summary>
        public System.DateTimeOffset CreatedAt { get; set; }

        /// <summary>
        /// Free text with no enum behind it. Receivers match on the exact string.
        /// </summary>
        public string EventType { get; set; }

        /// <summary>
        /// Free text that names the sending module.
        /// </summary>
        public string SenderModule { get; set; }

        /// <summary>
        /// Plain int, so an unset value goes out as zero.
        /// </summary>
        public int SerializedMessageId { get; set; }

        /// <summary>
        /// Carries the tenant the notification applies to.
        /// </summary>
        public Qualara.Core.Contract.Api.System.Tenant.TenantDescriptor Tenant { get; set; }
    }

    /// <summary>
    /// All three selectors are Optional, and this contract does not enforce which one, or how many,
    /// must be set.
    /// </summary>
    public class DeleteAppendixStockEntriesCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<DeleteAppendixStockEntriesResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<DeleteAppendixStockEntriesResult>
    {
        /// <summary>
        /// Optional, so an unset value is distinct from an explicit id.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> AppendixId { get; set; }

        /// <summary>
        /// Optional reference to the appendix by number instead of by id.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<AppendixNumberReference> AppendixNumber { get; set; }

        /// <summary>
        /// Optional list. An explicitly set empty list is distinct from leaving the property unset.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IReadOnlyList<ExternalStockEntryReference>> ExternalReferences { get; set; }

    }

    public class DeleteAppendixStockEntriesResult
    {

        /// <summary>
        /// The outcome is reported only as this kind value. There is no separate success flag.
        /// </summary>
        public DeleteAppendixStockEntriesResultKind Kind { get; set; }
    }

    /// <summary>
    /// The delete communication workflow type command.
    /// </summary>
    public class DeleteCommunicationWorkflowTypeCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<DeleteCommunicationWorklowTypeResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<DeleteCommunicationWorklowTypeResult>
    {
        /// <summary>
        /// Required id of the workflow type to delete. Usage details come back in the result's
        /// UsageKinds.
        /// </summary>
        public required int CommunicationWorkflowTypeId { get; set; }

    }

    /// <summary>
    /// The delete communication workflow type result.
    /// </summary>
    public class DeleteCommunicationWorklowTypeResult 
    {
        /// <summary>
        /// Starts UsageKinds empty so a result with no recorded usages can be enumerated directly.
        /// </summary>
        public DeleteCommunicationWorklowTypeResult()
        {
            // An empty list means no usage kind was returned for the workflow type.
            this.UsageKinds = new System.Collections.Generic.List<CommunicationWorkflowTypeUsageKind>();
        }
    
        /// <summary>
        /// Gets or sets the delete result code.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Result.DeleteResultCode DeleteResultCode { get; set; }

        /// <summary>
        /// Gets or sets the usage kinds for communication workflow type.
        /// </summary>
        public System.Collections.Generic.IList<CommunicationWorkflowTypeUsageKind> UsageKinds { get; set; }
    }

    /// <summary>
    /// Delete command for destination location link connection
    /// </summary>
    public class DeleteEBikeConnectConnectionCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Required id of the connection to delete. The command returns no result contract.
        /// </summary>
        public required int EBikeConnectConnectionId { get; set; }
    }

    /// <summary>
    /// Delete the inventory attachment command.
    /// </summary>
    public class DeleteInventoryAttachmentCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
    {
        /// <summary>
        /// Required id. The outcome is reported as a DeleteResultCode.
        /// </summary>
        public required int InventoryAttachmentId { get; set; }

    }

    /// <summary>
    /// Delete inventory document type. It will remove all references to the removed document type.
    /// </summary>
    public class DeleteInventoryDocumentTypeCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
    {
        /// <summary>
        /// Required id. The outcome is reported as a DeleteResultCode.
        /// </summary>
        public required int InventoryDocumentTypeId { get; set; }

    }

    /// <summary>
    /// Delete label draft command.
    /// </summary>
    public class DeleteLabelDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
    {
        /// <summary>
        /// Required id. The outcome is reported as a DeleteResultCode.
        /// </summary>
        public required int LabelDraftId { get; set; }

    }

    /// <summary>
    /// Delete a non stock entry.
    /// </summary>
    /// <returns><see cref="Qualara.Core.Contract.Api.Response.Result.Unit"/>></returns>
    public class DeleteNonStockEntryCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        /// <summary>
        /// Required id. The result carries no data beyond completion.
        /// </summary>
        public required int NonStockEntryId { get; set; }

    }

    /// <summary>
    /// Returns no result contract, so callers get no count of the deleted entries.
    /// </summary>
    public class DeleteNotBookedStockDraftEntriesCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Optional, so leaving it unset is distinct from sending an explicit set of ids.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<EntryIds> DraftEntryIds { get; set; }

        /// <summary>
        /// Required even when DraftEntryIds is set, so a filter object must always be supplied.
        /// </summary>
        public required DraftEntryFilter Filter { get; set; }

        /// <summary>
        /// Required. It names the stock draft whose not-booked entries are considered.
        /// </summary>
        public required int StockDraftId { get; set; }


    }

    /// <summary>
    /// The delete product attribute command.
    /// </summary>
    public class DeleteProductAttributeCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
    {
        /// <summary>
        /// Required id. The outcome is reported as a DeleteResultCode.
        /// </summary>
        public required int ProductAttributeId { get; set; }

    }

    /// <summary>
    /// Delete product category.
    /// </summary>
    public class DeleteProductCategoryCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Required id of the category.
        /// </summary>
        public required int EntityId { get; set; }

    }

    /// <summary>
    /// Delete product.
    /// </summary>
    public class DeleteProductCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<DeleteProductResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<DeleteProductResult>
    {
        /// <summary>
        /// Required id. The result reports a MarkAsDeletedResultCode rather than a
        /// DeleteResultCode.
        /// </summary>
        public required int ProductId { get; set; }

    }

    /// <summary>
    /// Delete product instance.
    /// </summary>
    public class DeleteProductInstanceCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>, Qualara.Core.Contract.Api.Batching.IMayDependOnInputCommand<ProductUpdateResult>
    {
        /// <summary>
        /// Required id. This command may depend on an input command that yields a
        /// ProductUpdateResult.
        /// </summary>
        public required int EntityId { get; set; }

    }

    /// <summary>
    /// Delete product instance instalment plan.
    /// </summary>
    public class DeleteProductInstanceInstalmentPlanCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Required id of the instalment plan.
        /// </summary>
        public required int ProductInstanceInstalmentPlanId { get; set; }

    }

    /// <summary>
    /// Deletes a product location, if the location is not connected to any stock yet.
    /// </summary>
    /// <returns><see cref="Qualara.Core.Contract.Api.Response.Result.DeleteResultCode"/></returns>
    public class DeleteProductLocationCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
    {
        /// <summary>
        /// Required id of the product location.
        /// </summary>
        public required int ProductLocationId { get; set; }
    }

    /// <summary>
    /// Delete product relation type.
    /// </summary>
    public class DeleteProductRelationTypeCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Required id of the relation type.
        /// </summary>
        public required int ProductRelationTypeId { get; set; }

    }

    /// <summary>
    /// The delete product result.
    /// </summary>
    public class DeleteProductResult 
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Result.MarkAsDeletedResultCode Code { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is success.
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        public int ProductId { get; set; }
    }

    /// <summary>
    /// Delete product supplement set.
    /// </summary>
    public class DeleteProductSupplementSetCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Required id of the supplement set.
        /// </summary>
        public required int ProductSupplementSetId { get; set; }

    }

    /// <summary>
    /// Delete product supplier.
    /// </summary>
    /// <returns><see cref="Qualara.Core.Contract.Api.Response.Result.Unit"/>></returns>
    public class DeleteProductSupplierCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Batching.IMayDependOnInputCommand<ProductUpdateResult>
    {
        /// <summary>
        /// Required id. This command may depend on an input command that yields a
        /// ProductUpdateResult.
        /// </summary>
        public required int EntityId { get; set; }

        /// <summary>
        /// Optional, so an unset value is distinct from an explicit unit id.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }

    }

    /// <summary>
    /// Command to delete product template with given <see cref="Id"/>.
    /// </summary>
    public class DeleteProductTemplateCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Required id of the template, as referenced in the summary.
        /// </summary>
        public required int Id { get; set; }

    }

    /// <summary>
    /// Delete product variant.
    /// </summary>
    public class DeleteProductVariantCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
    {
        /// <summary>
        /// Required id. The command returns a DeleteResultCode and not a
        /// DeleteProductVariantResult.
        /// </summary>
        public required int ProductVariantId { get; set; }

    }

    /// <summary>
    /// The delete product variant result.
    /// </summary>
    public class DeleteProductVariantResult 
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Result.DeleteResultCode Code { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is success.
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Gets or sets the product variant id.
        /// </summary>
        public int ProductVariantId { get; set; }
    }

    /// <summary>
    /// Delete sales price type.
    /// </summary>
    public class DeleteSalesPriceTypeCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Required id of the sales price type.
        /// </summary>
        public required int SalesPriceTypeId { get; set; }

    }

    /// <summary>
    /// Delete the search tag command.
    /// </summary>
    public class DeleteSearchTagCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
    {
        /// <summary>
        /// Required id of the search tag.
        /// </summary>
        public required int EntityId { get; set; }

    }

    /// <summary>
    /// The delete search tag type command.
    /// </summary>
    public class DeleteSearchTagTypeCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<DeleteSearchTagTypeResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<DeleteSearchTagTypeResult>
    {
        /// <summary>
        /// Required id. Usage details come back in the result's UsageKinds.
        /// </summary>
        public required int SearchTagTypeId { get; set; }

    }

    /// <summary>
    /// The delete search tag type result.
    /// </summary>
    public class DeleteSearchTagTypeResult 
    {
        /// <summary>
        /// Starts UsageKinds empty so a result with no recorded usages can be enumerated directly.
        /// </summary>
        public DeleteSearchTagTypeResult()
        {
            // An empty list means no usage kind was returned for the search tag type.
            this.UsageKinds = new System.Collections.Generic.List<SearchTagTypeUsageKind>();
        }
    
        /// <summary>
        /// Gets or sets the delete result code.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Result.DeleteResultCode DeleteResultCode { get; set; }
    
        /// <summary>
        /// Gets or sets the usage kinds for search tag type.
        /// </summary>
        public System.Collections.Generic.IList<SearchTagTypeUsageKind> UsageKinds { get; set; }
    }

    /// <summary>
    /// Deletes existing shadow inventory tenant
    /// </summary>
    public class DeleteShadowInventoryTenantCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        /// <summary>
        /// Required id of the shadow tenant.
        /// </summary>
        public required int ShadowInventoryTenantId { get; set; }

    }

    /// <summary>
    /// Delete stock draft.
    /// </summary>
    public class DeleteStockDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<DeleteStockDraftResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<DeleteStockDraftResult>
    {
        /// <summary>
        /// Required id. The result reports a MarkAsDeletedResultCode.
        /// </summary>
        public required int EntityId { get; set; }

    }

    /// <summary>
    /// The delete stock draft result.
    /// </summary>
    public class DeleteStockDraftResult 
    {
        /// <summary>
        /// Gets or sets the result code.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Result.MarkAsDeletedResultCode ResultCode { get; set; }
    }

    /// <summary>
    /// Required unit id, and it is the only input, so the command is scoped to that whole unit.
    /// </summary>
    public class DeleteStockEntriesCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        /// <summary>
        /// Required, so there is no form of this command without an organizational unit.
        /// </summary>
        public required int OrganizationalUnitId { get; set; }

    }

    /// <summary>
    /// Delete a stock entry.
    /// </summary>
    public class DeleteStockEntryCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Required id. The command returns no result contract.
        /// </summary>
        public required int StockEntryId { get; set; }

    }

    /// <summary>
    /// The delete stock product instance draft command.
    /// </summary>
    public class DeleteStockProductInstanceDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        /// <summary>
        /// Required id of the product instance draft.
        /// </summary>
        public required int EntityId { get; set; }

    }

    /// <summary>
    /// Deletes a stock transfer draft.
    /// </summary>
    public class DeleteStockTransferDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<DeleteStockTransferDraftResult>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<DeleteStockTransferDraftResult>
    {
        /// <summary>
        /// Gets or sets the entity id.
        /// </summary>
        public required int EntityId { get; set; }
    }

    /// <summary>
    /// Reports a MarkAsDeletedResultCode, as DeleteStockDraftResult does.
    /// </summary>
    public class DeleteStockTransferDraftResult 
    {
        /// <summary>
        /// The only member, so the outcome is read from this code alone.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Result.MarkAsDeletedResultCode ResultCode { get; set; }
    }

    /// <summary>
    /// Deletes the stock transfer entry.
    /// </summary>
    public class DeleteStockTransferEntryCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>, Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
    {
        /// <summary>
        /// Gets or sets the entry id.
        /// </summary>
        public required int EntryId { get; set; }
    }

    /// <summary>
    /// The disable product attribute model update.
    /// </summary>
    public class DisableProductAttributeModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductAttributeUpdateModel>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
    {
    }

    /// <summary>
    /// The disable product category model update.
    /// </summary>
    public class DisableProductCategoryModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductCategory>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
    {
    }

    /// <summary>
    /// The disable product model update.
    /// </summary>
    public class DisableProductModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductUpdateModel>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
    {
    }

    /// <summary>
    /// Discard product instance.
    /// </summary>
    public class DiscardProductInstanceCommand : Qualara.Core.Contract.Api.Commands.ICommand, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Required id. The command returns no result contract.
        /// </summary>
        public required int ProductInstanceId { get; set; }

    }

    /// <summary>
    /// Filter to optionally filter by certain criteria. All set filter options are concatenated by AND in the where clause of the SELECT statement.
    /// </summary>
    public class DraftEntryFilter  
    {
        /// <summary>
        /// Gets or sets the appendix numbers.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IReadOnlyList<int>> AppendixNumbers { get; set; }

        /// <summary>
        /// Gets or sets the cost price.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<System.Nullable<decimal>>> CostPrice { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the count was not confirmed
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> CountWasNotConfirmed { get; set; }

        /// <summary>
        /// Gets or sets the created at filter.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets the created by user ids.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IReadOnlyList<int>> CreatedByUserIds { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> Description { get; set; }

        /// <summary>
        /// Gets or sets the is immutable.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsImmutable { get; set; }

        /// <summary>
        /// Gets or sets the is transfer.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsTransfer { get; set; }

        /// <summary>
        /// Gets or sets the product organizational unit ids.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> OrganizationalUnitIds { get; set; }

        /// <summary>
        /// Gets or sets the product category ids.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> ProductCategoryIds { get; set; }

        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> ProductId { get; set; }

        /// <summary>
        /// Gets or sets the product instance identifier pattern.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> ProductInstanceIdentifierPattern { get; set; }

        /// <summary>
        /// Gets or sets the product instance serial number pattern.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<string> ProductInstanceSerialNumberPattern { get; set; }

        /// <summary>
        /// Gets or sets the product location ids.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<int>> ProductLocationIds { get; set; }

        /// <summary>
        /// Gets or sets the supplier actor ids.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IReadOnlyList<int>> SupplierActorIds { get; set; }
    }

    /// <summary>
    /// An object with eBikeConnect related key value pairs
    /// </summary>
    public class EBikeConnectAuthenticationInfo
    {
        /// <summary>
        /// Plain string with no validation in this contract, so it may be null.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Plain string with no validation in this contract.
        /// </summary>
        public string Issuer { get; set; }

        /// <summary>
        /// Plain string with no validation in this contract.
        /// </summary>
        public string RedirectUri { get; set; }
    }

    /// <summary>
    /// Holds the authentication state values.
    /// </summary>
    public class EBikeConnectAuthenticationState   
    {
        /// <summary>
        /// Plain string that is not checked here.
        /// </summary>
        public string AuthenticationOrigin { get; set; }

        /// <summary>
        /// Gets or sets the stock organizational unit id
        /// </summary>
        public System.Nullable<int> StockOrganizationalUnitId { get; set; }

        /// <summary>
        /// Plain string that is not checked here.
        /// </summary>
        public string TenantDomainName { get; set; }
    }

    /// <summary>
    /// Represents an eBikeConnect connection.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("EBikeConnectConnection Id={Id}")]
    public class EBikeConnectConnection
    {
        /// <summary>
        /// Audit info for the creation of the connection.
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier of the connection.
        /// </summary>
        public int Id { get; set; }
    
        /// <summary>
        /// Null when no import time is recorded.
        /// </summary>
        public System.Nullable<System.DateTimeOffset> ProductsImportedAt { get; set; }
    

        /// <summary>
        /// Null when no expiry time is recorded.
        /// </summary>
        public System.Nullable<System.DateTimeOffset> RefreshTokenExpiredAt { get; set; }
    
        /// <summary>
        /// Gets or sets the sales sent at
        /// </summary>
        public System.Nullable<System.DateTimeOffset> SalesSentAt { get; set; }
    
        /// <summary>
        /// Gets or sets the stock data sent at
        /// </summary>
        public System.Nullable<System.DateTimeOffset> StockDataSentAt { get; set; }
    
        /// <summary>
        /// Gets or sets the stock location link organizational unit identifier
        /// </summary>
        public int StockOrganizationalUnitId { get; set; }

        /// <summary>
        /// Audit info for the last change to the connection.
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }

    /// <summary>
    /// Represents a page of the e bike connect connections.
    /// </summary>
    public class EBikeConnectConnectionPagedResult : Qualara.Core.Contract.Api.Response.Result.IPageResult<EBikeConnectConnection>
    {
        /// <summary>
        /// Starts Entries empty so a page with no connections can be enumerated without a null
        /// check.
        /// </summary>
        public EBikeConnectConnectionPagedResult()
        {
            // An empty page can still carry a non-zero OverallEntryCount, because the count covers
            // all pages and not just this one.
            this.Entries = new System.Collections.Generic.List<EBikeConnectConnection>();
        }
    
        /// <summary>
        /// Gets or sets the page entries.
        /// </summary>
        public System.Collections.Generic.IList<EBikeConnectConnection> Entries { get; set; }
    
        /// <summary>
        /// Gets or sets the overall entry count.
        /// </summary>
        public System.Nullable<int> OverallEntryCount { get; set; }
    }
}

#pragma warning restore 1591
