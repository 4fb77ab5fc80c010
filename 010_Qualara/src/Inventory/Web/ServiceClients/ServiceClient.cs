/*
 * Declares the plain data contracts that the inventory web client exchanges with its service:
 * lookup requests, commands, model updates, entities and result wrappers. None of them has
 * behaviour beyond storing properties and starting some lists empty. Lookup requests pair a
 * required Pattern with a required MaxOptions, and most also implement ILookupRequest and accept
 * an optional IdsToExclude list. Commands name their targets by id, and those that also implement
 * ICommandWithResult<T> and IReturnResultContract<T> bind themselves to a result type, such as
 * MergeProductCommand to MergeProductResult or several others to Unit. Model updates carry only
 * change data and name their target model through IModelUpdateContract<T>, and paged results
 * expose Entries plus a nullable OverallEntryCount through IPageResult<T>.
 */
using System;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Category lookup by text. Pattern and MaxOptions are C# required members, so an object
    /// initializer that omits either does not compile, while the three Optional filters may be left
    /// out.
    /// </summary>
    public class LookupProductCategoriesRequest : Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Requests.ILookupRequest
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> IncludeAbstract { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> IncludeDisabled { get; set; }
        /// <summary>
        /// Nothing here checks the range, so zero or negative values are sent on unchanged.
        /// </summary>
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
    }
    /// <summary>
    /// Instance lookup whose scope comes from ProductId and VariantId, both Optional, so a caller
    /// may give either, both or neither; LookupProperty takes a
    /// ProductInstancesByProductLookupProperty value.
    /// </summary>
    public class LookupProductInstancesByProductRequest : Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Requests.ILookupRequest
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
        public Qualara.Core.Contract.Api.Optional<ProductInstancesByProductLookupProperty> LookupProperty { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> ProductId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> VariantId { get; set; }
    }
    /// <summary>
    /// The widest instance lookup in this set: besides product and variant ids it accepts an owner
    /// id, a LookupKind, lookup properties and categories to exclude, all Optional.
    /// </summary>
    public class LookupProductInstancesRequest : Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Requests.ILookupRequest
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Search.LookupKind> LookupKind { get; set; }
        public Qualara.Core.Contract.Api.Optional<ProductInstanceLookupProperties> LookupProperties { get; set; }
        public required int MaxOptions { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> OwnerId { get; set; }
        public required string Pattern { get; set; }
        /// <summary>
        /// Categories to exclude are string identifiers in an IList, while IdsToExclude holds int
        /// ids in a List, so the two exclusion inputs take different kinds of key.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<string>> ProductCategoryIdentifiersToExclude { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> ProductId { get; set; }
        /// <summary>
        /// Named ProductVariantId here but VariantId in LookupProductInstancesByProductRequest, so
        /// code filling one request cannot reuse the other's property name.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<int> ProductVariantId { get; set; }
    }
    /// <summary>
    /// The minimal lookup shape, also used for templates and search tags: excluded ids, a cap and a
    /// pattern.
    /// </summary>
    public class LookupProductLocationsRequest : Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Requests.ILookupRequest
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
    }
    public class LookupProductLocationsWithAvailabilityRequest : Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Requests.ILookupRequest
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
        /// <summary>
        /// Required with no default, so every such lookup must name a StockItem alongside the
        /// pattern.
        /// </summary>
        public required StockItem StockItemAvailableIn { get; set; }
    }
    /// <summary>
    /// Product lookup with the most filters. Each flag is an Optional&lt;bool&gt;, so a caller can
    /// leave a filter unspecified rather than choose true or false.
    /// </summary>
    public class LookupProductsRequest : Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Requests.ILookupRequest
    {
        public Qualara.Core.Contract.Api.Optional<bool> ExcludeDisabled { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> ExcludeHiddenInCashRegister { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> ExcludeThatNotSupportInstances { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> IgnoreIncludedInSearch { get; set; }
        /// <summary>
        /// A list of ProductKind values inside Optional. The list itself is not created by the
        /// class, so it exists only if the caller supplies one.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<ProductKind>> Kinds { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> UseAdditionalDisplayNameSearch { get; set; }
    }
    public class LookupProductTemplatesRequest : Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Requests.ILookupRequest
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
    }
    /// <summary>
    /// Unlike the other lookups it does not implement ILookupRequest and has no IdsToExclude, so
    /// code that accepts an ILookupRequest cannot be handed this type.
    /// </summary>
    public class LookupProductVariantItemsRequest : Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public Qualara.Core.Contract.Api.Optional<bool> IgnoreIncludedInSearch { get; set; }
        /// <summary>
        /// Uses BoolFilterOptions rather than Optional&lt;bool&gt;, as IsEnabledOptions on
        /// LookupProductVariantsRequest does.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsProductVariantEnabledOptions { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> ReturnProductsAlongWithTheirVariants { get; set; }
    }
    public class LookupProductVariantsRequest : Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Requests.ILookupRequest
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsEnabledOptions { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> ProductId { get; set; }
    }
    public class LookupSearchTagsRequest : Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Requests.ILookupRequest
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
    }
    /// <summary>
    /// Commands that implement only ICommand, like this one, declare no result type. This one
    /// carries just the entry id.
    /// </summary>
    public class MakeStockDraftEntryMutableCommand : Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int StockDraftEntryId { get; set; }
    }
    /// <summary>
    /// DebuggerDisplay makes a debugger show the type name and Id, for example
    /// "ManualCostPriceUpdateExclusion Id=7" for an instance whose Id is 7, instead of the bare
    /// type name.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("ManualCostPriceUpdateExclusion Id={Id}")]
    public class ManualCostPriceUpdateExclusion
    {
        public int Id { get; set; }
        public int StockDraftEntryId { get; set; }
    }
    /// <summary>
    /// Carries its own Id and a separate ActorId. The debugger display shows only Id, so the two
    /// integers are easy to confuse while inspecting.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("ManufacturerActor Id={Id}")]
    public class ManufacturerActor
    {
        public int ActorId { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public string Identifier { get; set; }
    }
    public class MarkEBikeConnectConnectionRefreshTokenExpiredCommand : Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int EBikeConnectConnectionId { get; set; }
    }
    /// <summary>
    /// Targets one instalment plan by id and has no result contract.
    /// </summary>
    public class MarkProductInstanceInstalmentPlanAsNotDefaultCommand : Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int InstalmentPlanId { get; set; }
    }
    /// <summary>
    /// Has no properties: the class that is sent is the whole instruction, and
    /// IModelUpdateContract&lt;ProductInstanceModel&gt; ties it to the instance model.
    /// </summary>
    public class MarkProductInstanceNotSecondHandModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductInstanceModel>,
        Qualara.Core.Contract.Api.Commands.IModelUpdate,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
    }
    /// <summary>
    /// Counterpart of MarkProductInstanceUsedModelUpdate, which unlike this one carries an
    /// IsUsedSince value.
    /// </summary>
    public class MarkProductInstanceNotUsedModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductInstanceModel>,
        Qualara.Core.Contract.Api.Commands.IModelUpdate,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
    }
    /// <summary>
    /// Like the other empty instance updates, it says what to change only through its type.
    /// </summary>
    public class MarkProductInstanceSecondHandModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductInstanceModel>,
        Qualara.Core.Contract.Api.Commands.IModelUpdate,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
    }
    /// <summary>
    /// Acts on many instances in one command. The ids come as an IReadOnlyList, which gives no add
    /// or remove operations through this property once set.
    /// </summary>
    public class MarkProductInstancesServicePerformedCommand : Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// Optional, so the request can be sent without a time. The type keeps the offset from UTC
        /// along with the moment.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset> PerformedAt { get; set; }
        public required System.Collections.Generic.IReadOnlyList<int> ProductInstanceIds { get; set; }
    }
    public class MarkProductInstanceUsedModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductInstanceModel>,
        Qualara.Core.Contract.Api.Commands.IModelUpdate,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        /// <summary>
        /// The only instance update in this group with a payload, and even that is Optional.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<System.DateTimeOffset> IsUsedSince { get; set; }
    }
    /// <summary>
    /// Implements both result interfaces with Unit, so the command is typed to report completion
    /// with no data. Only the supplier link id is sent.
    /// </summary>
    public class MarkProductSupplierAsMainCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>,
        Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public required int ProductSupplierId { get; set; }
    }
    /// <summary>
    /// Mirror of MarkProductSupplierAsMainCommand with the same single id and the same Unit result.
    /// </summary>
    public class MarkProductSupplierAsNotMainCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>,
        Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public required int ProductSupplierId { get; set; }
    }
    public class MarkStockCostPriceAdjustmentAccountingHandledCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>,
        Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        /// <summary>
        /// Adjustments are named by Guid, not by int as the other commands here do, and several can
        /// be handled in one call.
        /// </summary>
        public required System.Collections.Generic.IList<System.Guid> AdjustmentUniqueIds { get; set; }
    }
    /// <summary>
    /// Entries are chosen by a required DraftEntryFilter plus optional explicit DraftEntryIds,
    /// inside the draft given by StockDraftId. The same three-part selection recurs in the
    /// unconfirm and move commands.
    /// </summary>
    public class MarkStockDraftEntriesCountConfirmedCommand : Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public Qualara.Core.Contract.Api.Optional<EntryIds> DraftEntryIds { get; set; }
        public required DraftEntryFilter Filter { get; set; }
        public required int StockDraftId { get; set; }
    }
    public class MarkStockDraftEntriesCountUnconfirmedCommand : Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public Qualara.Core.Contract.Api.Optional<EntryIds> DraftEntryIds { get; set; }
        public required DraftEntryFilter Filter { get; set; }
        public required int StockDraftId { get; set; }
    }
    /// <summary>
    /// Takes two product ids and, unlike the Unit commands, is typed through both result interfaces
    /// to return a MergeProductResult.
    /// </summary>
    public class MergeProductCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<MergeProductResult>,
        Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Batching.IReturnResultContract<MergeProductResult>
    {
        public required int FromId { get; set; }
        public required int ToId { get; set; }
    }
    /// <summary>
    /// ResultCode is a non-nullable enum and so holds a value even when unset, while
    /// DeleteSourceProductResult and the serial number pairs are Optional and appear only when set.
    /// </summary>
    public class MergeProductResult
    {
        public Qualara.Core.Contract.Api.Optional<DeleteProductResult> DeleteSourceProductResult { get; set; }
        public string DestinationProductIdentifier { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<ProductInstancesWithSameSerialNumberPair>> ProductInstancesWithSameSerialNumberPairs { get; set; }
        public MergeProductResultCode ResultCode { get; set; }
        public string SourceProductIdentifier { get; set; }
    }
    /// <summary>
    /// Names just the stock draft by id and returns Unit.
    /// </summary>
    public class MergeStockDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.Unit>,
        Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Batching.IReturnResultContract<Qualara.Core.Contract.Api.Response.Result.Unit>
    {
        public required int StockDraftId { get; set; }
    }
    /// <summary>
    /// The id list starts as an empty List, so a new item can be appended to without a null check.
    /// </summary>
    public class MissingInventoryAttributesItem
    {
        public int InventoryItemId { get; set; }
        public System.Collections.Generic.IList<int> MissingProductAttributeIds { get; set; } = new System.Collections.Generic.List<int>();
        public int ProductTemplateId { get; set; }
    }
    /// <summary>
    /// Groups items in three lists, at product, variant and instance level, and each starts empty.
    /// IsEmpty is a settable flag and is not computed from the lists, so whoever fills the lists
    /// must set it to match.
    /// </summary>
    public class MissingInventoryAttributesModel
    {
        public bool IsEmpty { get; set; }
        public System.Collections.Generic.List<MissingInventoryAttributesItem> MissingProductAttributeItems { get; set; } = new System.Collections.Generic.List<MissingInventoryAttributesItem>();
        public System.Collections.Generic.List<MissingInventoryAttributesItem> MissingProductInstanceAttributeItems { get; set; } = new System.Collections.Generic.List<MissingInventoryAttributesItem>();
        public System.Collections.Generic.List<MissingInventoryAttributesItem> MissingProductVariantAttributeItems { get; set; } = new System.Collections.Generic.List<MissingInventoryAttributesItem>();
    }
    /// <summary>
    /// Uses the same filter, optional ids and source draft as the confirm commands, plus
    /// DestinationStockDraftId naming the receiving draft.
    /// </summary>
    public class MoveStockDraftEntriesToDraftCommand : Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required int DestinationStockDraftId { get; set; }
        public Qualara.Core.Contract.Api.Optional<EntryIds> DraftEntryIds { get; set; }
        public required DraftEntryFilter Filter { get; set; }
        public required int StockDraftId { get; set; }
    }
    /// <summary>
    /// Stores each link twice, as an object and as its id: MetadataRecord with MetadataRecordId,
    /// and SourceStockAppendix with SourceStockAppendixId. The source fields are nullable or plain
    /// references, so an appendix may have no source.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("NonStockAppendix Id={Id}")]
    public class NonStockAppendix
    {
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
        /// <summary>
        /// Starts as an empty list, so an appendix built without entries enumerates as zero items,
        /// not null.
        /// </summary>
        public System.Collections.Generic.List<NonStockEntry> Entries { get; set; } = new System.Collections.Generic.List<NonStockEntry>();
        public int Id { get; set; }
        public StockMetadataRecord MetadataRecord { get; set; }
        public int MetadataRecordId { get; set; }
        public int? SourceId { get; set; }
        public string SourceIdentifier { get; set; }
        public StockAppendix SourceStockAppendix { get; set; }
        public int? SourceStockAppendixId { get; set; }
        public string SourceType { get; set; }
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }
    /// <summary>
    /// Entries holds one page and starts empty. OverallEntryCount is nullable, so a page may arrive
    /// with no total.
    /// </summary>
    public class NonStockAppendixPageResult : Qualara.Core.Contract.Api.Response.Result.IPageResult<NonStockAppendix>
    {
        public System.Collections.Generic.IList<NonStockAppendix> Entries { get; set; } = new System.Collections.Generic.List<NonStockAppendix>();
        public int? OverallEntryCount { get; set; }
    }
    /// <summary>
    /// Every amount, price and count is a decimal, which keeps values such as 0.1 exact instead of
    /// rounding them as binary floating point would.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("NonStockEntry Id={Id}")]
    public class NonStockEntry
    {
        public NonStockAppendix Appendix { get; set; }
        public decimal CostAmount { get; set; }
        public decimal CostPrice { get; set; }
        public decimal Count { get; set; }
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
        public int? CustomerActorId { get; set; }
        public decimal DbAmount { get; set; }
        public string Description { get; set; }
        public decimal DgAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal DiscountPerUnit { get; set; }
        /// <summary>
        /// Non-nullable, so it holds a value even when FinancialDate below is null. If never set,
        /// that value is default(DateTimeOffset).
        /// </summary>
        public DateTimeOffset EffectiveFinancialDate { get; set; }
        public ExternalStockEntryReference ExternalReference { get; set; }
        public DateTimeOffset? FinancialDate { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Both overrides are bool?, giving three states: null, true and false.
        /// </summary>
        public bool? IncludeInDbOverride { get; set; }
        public bool? IncludeInRevenueOverride { get; set; }
        public bool IsFinancialDateSupported { get; set; }
        public NonStockEntryKind Kind { get; set; }
        public decimal MarkupPercentage { get; set; }
        public decimal NetSalesPrice { get; set; }
        public int? OperatorId { get; set; }
        public int OrganizationalUnitId { get; set; }
        public int? OriginalOperatorId { get; set; }
        public Product Product { get; set; }
        /// <summary>
        /// ProductId is a plain int while ProductInstanceId and ProductVariantId are int?, so an
        /// entry always has a product id but may lack an instance or variant id.
        /// </summary>
        public int ProductId { get; set; }
        public ProductInstance ProductInstance { get; set; }
        public int? ProductInstanceId { get; set; }
        public ProductVariant ProductVariant { get; set; }
        public int? ProductVariantId { get; set; }
        public decimal Quantity { get; set; }
        public DateTimeOffset RegistrationDate { get; set; }
        /// <summary>
        /// A third decimal next to Count and Quantity. The three are independent properties, and
        /// the class keeps no relation between them.
        /// </summary>
        public decimal ReservedCount { get; set; }
        public decimal SalesAmount { get; set; }
        public decimal SalesAmountBeforeDiscount { get; set; }
        public decimal SalesPrice { get; set; }
        public decimal? SalesPriceVatRate { get; set; }
        public int? SourceOrganizationalUnitId { get; set; }
        public int? SupplierActorId { get; set; }
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
    }
    /// <summary>
    /// Input shape for a non-stock entry. CostPrice and SalesPrice mark absence with decimal?,
    /// while the other optional inputs use Optional&lt;T&gt;, so two mechanisms express a missing
    /// value.
    /// </summary>
    public class NonStockEntryModelBase
    {
        public decimal? CostPrice { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
        public decimal DiscountPerUnit { get; set; }
        public Qualara.Core.Contract.Api.Optional<ExternalStockEntryReference> ExternalReference { get; set; }
        public Qualara.Core.Contract.Api.Optional<DateTimeOffset> FinancialDate { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> IncludeInDbOverride { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> IncludeInRevenueOverride { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> OperatorId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> OriginalOperatorId { get; set; }
        public decimal Quantity { get; set; }
        public Qualara.Core.Contract.Api.Optional<DateTimeOffset> RegistrationDate { get; set; }
        public decimal? SalesPrice { get; set; }
        public Qualara.Core.Contract.Api.Optional<decimal> SalesPriceVatRate { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> SourceOrganizationalUnitId { get; set; }
        /// <summary>
        /// A plain reference with no default, so it stays null unless the caller sets it.
        /// </summary>
        public StockItem StockItem { get; set; }
    }
    /// <summary>
    /// Same page shape as NonStockAppendixPageResult but for entries; note the name says
    /// PagedResult, not PageResult.
    /// </summary>
    public class NonStockEntryPagedResult : Qualara.Core.Contract.Api.Response.Result.IPageResult<NonStockEntry>
    {
        public System.Collections.Generic.IList<NonStockEntry> Entries { get; set; } = new System.Collections.Generic.List<NonStockEntry>();
        public int? OverallEntryCount { get; set; }
    }
    /// <summary>
    /// Has every property of NonStockEntryModelBase plus ProductKind, but does not inherit from it,
    /// so a change to one class is not carried into the other.
    /// </summary>
    public class NonStockProductNonStockEntryModel
    {
        public decimal? CostPrice { get; set; }
        public Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
        public decimal DiscountPerUnit { get; set; }
        public Qualara.Core.Contract.Api.Optional<ExternalStockEntryReference> ExternalReference { get; set; }
        public Qualara.Core.Contract.Api.Optional<DateTimeOffset> FinancialDate { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> IncludeInDbOverride { get; set; }
        public Qualara.Core.Contract.Api.Optional<bool> IncludeInRevenueOverride { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> OperatorId { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> OriginalOperatorId { get; set; }
        public ProductKind ProductKind { get; set; }
        public decimal Quantity { get; set; }
        public Qualara.Core.Contract.Api.Optional<DateTimeOffset> RegistrationDate { get; set; }
        public decimal? SalesPrice { get; set; }
        public Qualara.Core.Contract.Api.Optional<decimal> SalesPriceVatRate { get; set; }
        public Qualara.Core.Contract.Api.Optional<int> SourceOrganizationalUnitId { get; set; }
        public StockItem StockItem { get; set; }
    }
    /// <summary>
    /// Carries purchase notifications and cancellation notifications in separate Optional lists, so
    /// one command can hold both kinds. It is typed to return
    /// NotifyProductInstancesPurchasedResult.
    /// </summary>
    public class NotifyProductInstancesPurchasedCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<NotifyProductInstancesPurchasedResult>,
        Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel,
        Qualara.Core.Contract.Api.Batching.IReturnResultContract<NotifyProductInstancesPurchasedResult>
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<ProductInstancesPurchaseCancelledNotification>> CancelNotifications { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<ProductInstancePurchasedNotification>> Notifications { get; set; }
    }
    public class NotifyProductInstancesPurchasedResult
    {
        /// <summary>
        /// Starts empty, so a result with no notifications enumerates as zero items.
        /// </summary>
        public System.Collections.Generic.List<ProductInstancePurchasedNotificationResult> PurchasedNotificationResults { get; set; } = new System.Collections.Generic.List<ProductInstancePurchasedNotificationResult>();
    }
    /// <summary>
    /// Mirrors the purchased command but implements only ICommand, so no interface ties it to
    /// NotifyProductInstancesSoldResult declared below.
    /// </summary>
    public class NotifyProductInstancesSoldCommand : Qualara.Core.Contract.Api.Commands.ICommand,
        Qualara.Core.Contract.Api.Requests.IRequest,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<ProductInstanceSaleCancelledNotification>> CancelNotifications { get; set; }
        public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.IList<ProductInstanceSoldNotification>> Notifications { get; set; }
    }
    public class NotifyProductInstancesSoldResult
    {
        public System.Collections.Generic.List<ProductInstanceSoldNotificationResult> SoldNotificationResults { get; set; } = new System.Collections.Generic.List<ProductInstanceSoldNotificationResult>();
    }
    /// <summary>
    /// The order of the ids in the list is what this update carries, and the target is
    /// ProductCategory through IModelUpdateContract.
    /// </summary>
    public class OrderProductCategorySupplementSetReferencesModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductCategory>,
        Qualara.Core.Contract.Api.Commands.IModelUpdate,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IList<int> OrderedSupplementSetIds { get; set; }
    }
    /// <summary>
    /// Same payload as the category version but aimed at ProductUpdateModel.
    /// </summary>
    public class OrderProductSupplementSetReferencesModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductUpdateModel>,
        Qualara.Core.Contract.Api.Commands.IModelUpdate,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IList<int> OrderedSupplementSetIds { get; set; }
    }
    /// <summary>
    /// Names supplements by Guid in a read-only list, unlike the int IList used for supplement set
    /// references.
    /// </summary>
    public class OrderProductSupplementsModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductSupplementSet>,
        Qualara.Core.Contract.Api.Commands.IModelUpdate,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IReadOnlyList<Guid> OrderedGlobalIds { get; set; }
    }
    /// <summary>
    /// ProductTemplate has two ordering updates: groups are ordered by Guid unique ids and
    /// attributes by int ids, so the two id kinds cannot be swapped.
    /// </summary>
    public class OrderProductTemplateAttributeGroupsModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductTemplate>,
        Qualara.Core.Contract.Api.Commands.IModelUpdate,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IReadOnlyList<Guid> OrderedUniqueIds { get; set; }
    }
    public class OrderProductTemplateAttributesModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductTemplate>,
        Qualara.Core.Contract.Api.Commands.IModelUpdate,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IReadOnlyList<int> OrderedIds { get; set; }
    }
    /// <summary>
    /// A plain model, not an IModelUpdate. Its variant references start in an empty list.
    /// </summary>
    public class OrderProductVariantsModel
    {
        public System.Collections.Generic.IList<ProductVariantReference> ProductVariantReferences { get; set; } = new System.Collections.Generic.List<ProductVariantReference>();
    }
    /// <summary>
    /// The third supplement set ordering update, aimed at ProductVariantUpdateModel.
    /// </summary>
    public class OrderProductVariantSupplementSetReferencesModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductVariantUpdateModel>,
        Qualara.Core.Contract.Api.Commands.IModelUpdate,
        Qualara.Core.Contract.Api.IPolymorphicModel
    {
        public required System.Collections.Generic.IList<int> OrderedSupplementSetIds { get; set; }
    }
    /// <summary>
    /// Pairs an organizational unit id with a whole ProductLocation object rather than a location
    /// id.
    /// </summary>
    public class OrganizationalUnitToDefaultLocation
    {
        public ProductLocation Location { get; set; }
        public int OrganizationalUnitId { get; set; }
    }
}
