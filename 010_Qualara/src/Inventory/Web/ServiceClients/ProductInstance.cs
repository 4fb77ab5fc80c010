/*
 * Plain data types describing individual product instances: the full instance record and the
 * records it owns, lighter info and descriptor views, a filter of optional criteria, paged
 * results, instalment plan summaries, and purchase notifications and messages. None of these types
 * has behaviour beyond constructors that start their collection properties as empty lists. Because
 * of those constructors, a new object can be filled with Add without a null check. Page types
 * implement IPageResult, which pairs an entry list with a nullable overall count. Several records
 * carry both a reference to the object they relate to and that object's numeric id.
 */
using Qualara.Inventory.Common.Entities;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// The debugger attribute makes a watched object show as, for example, ProductInstance Id=42
/// instead of only the type name.
/// </summary>
[System.Diagnostics.DebuggerDisplay("ProductInstance Id={Id}")]
public class ProductInstance
{
    /// <summary>
    /// Kept apart from CreatedOnStockOrganizationalUnitId, so the unit an instance is in now and
    /// the unit it was created on can hold different values.
    /// </summary>
    public int ActualStockOrganizationalUnitId { get; set; }
    public ProductInstanceAddress Address { get; set; }
    public List<ProductInstanceAttributeValue> AttributeValues { get; set; }
    public ProductBarCode BarCode { get; set; }
    public int? CommunicationWorkflowTypeId { get; set; }
    public DateTimeOffset? ConstructionDate { get; set; }
    /// <summary>
    /// Non-nullable, so an unset cost price reads as 0 and cannot be told apart from a real zero.
    /// The purchase, sales, discount and initial-cost amounts below are nullable and can be left
    /// absent instead.
    /// </summary>
    public decimal CostPrice { get; set; }
    public List<ProductInstanceCostRecord> Costs { get; set; }
    /// <summary>
    /// Stored as its own value next to Costs. Nothing in this type recomputes it from that list, so
    /// the two agree only if whoever fills the object keeps them so.
    /// </summary>
    public decimal CostsSum { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public int CreatedOnStockOrganizationalUnitId { get; set; }
    public ProductInstanceOwner CurrentOwner { get; set; }
    public Qualara.Core.Contract.Api.NullableTraceInfo DiscardInfo { get; set; }
    public decimal? DiscountSalesPrice { get; set; }
    public string DisplayName { get; set; }
    public string ExternalNumber { get; set; }
    public List<ProductInstanceHistoricRecord> HistoricRecords { get; set; }
    public int Id { get; set; }
    public string Identifier { get; set; }
    public decimal? InitialCost { get; set; }
    /// <summary>
    /// Stored independently of DiscardInfo. Likewise, IsUsed and IsUsedSince, and IsSecondHand and
    /// IsSecondHandSince, are separate properties that no code here keeps in step.
    /// </summary>
    public bool IsDiscarded { get; set; }
    public bool IsSecondHand { get; set; }
    public DateTimeOffset? IsSecondHandSince { get; set; }
    public bool IsSerialNumberAutomaticallyGenerated { get; set; }
    public bool IsUsed { get; set; }
    public DateTimeOffset? IsUsedSince { get; set; }
    public DateTimeOffset? LastServicedAt { get; set; }
    public DateTimeOffset? LastSoldAt { get; set; }
    public decimal? OverpriceRegulationAmount { get; set; }
    /// <summary>
    /// Both the Product object and ProductId are carried, as are Variant and VariantId. Setting one
    /// of a pair does not update the other.
    /// </summary>
    public Product Product { get; set; }
    public int ProductId { get; set; }
    public decimal? PurchasePrice { get; set; }
    public decimal? PurchasePriceVatRate { get; set; }
    public string RegistrationNumber { get; set; }
    public List<InstanceRelatedProduct> RelatedProducts { get; set; }
    /// <summary>
    /// Declared as IList, while the constructor stores a List, so callers may assign any IList
    /// implementation later.
    /// </summary>
    public IList<ProductInstanceRental> Rentals { get; set; }
    public decimal? SalesPrice { get; set; }
    public string SerialNumber { get; set; }
    public DateTimeOffset? ServiceInitiationDate { get; set; }
    public int? ServiceOrganizationUnitId { get; set; }
    public DateTimeOffset? SoldAt { get; set; }
    public DateTimeOffset? UpdatedAt { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
    public int? UsedByActorId { get; set; }
    public ProductVariant Variant { get; set; }
    public int? VariantId { get; set; }

    /// <summary>
    /// Gives AttributeValues, Costs, HistoricRecords, RelatedProducts and Rentals each a new empty
    /// list, so code reading a new instance can enumerate or Add to them without null checks. A
    /// setter can still replace any of them with null afterwards.
    /// </summary>
    public ProductInstance()
    {
        AttributeValues = new List<ProductInstanceAttributeValue>();
        Costs = new List<ProductInstanceCostRecord>();
        HistoricRecords = new List<ProductInstanceHistoricRecord>();
        RelatedProducts = new List<InstanceRelatedProduct>();
        Rentals = new List<ProductInstanceRental>();
    }
}

[System.Diagnostics.DebuggerDisplay("ProductInstanceAddress Id={Id}")]
public class ProductInstanceAddress
{
    public string AddressLine1 { get; set; }
    public string AddressLine2 { get; set; }
    public string Country { get; set; }
    public string DisplayValue { get; set; }
    public int Id { get; set; }
    /// <summary>
    /// Points back to the owning instance while ProductInstance.Address points here, forming a
    /// cycle in the object graph. Nothing in these types sets one side from the other.
    /// </summary>
    public ProductInstance Instance { get; set; }
    public string PostalCode { get; set; }
    public string PostalDistrict { get; set; }
}

/// <summary>
/// One page of addresses. OverallEntryCount is nullable, so a page may come without a total; the
/// constructor makes Entries an empty list.
/// </summary>
public class ProductInstanceAddressPage : IPageResult<ProductInstanceAddress>
{
    public IList<ProductInstanceAddress> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public ProductInstanceAddressPage()
    {
        Entries = new List<ProductInstanceAddress>();
    }
}

/// <summary>
/// Holds three separate lists of attribute definitions, for the instance, its product and its
/// variant, all tied to one ProductInstanceId. Each list starts empty.
/// </summary>
public class ProductInstanceAttributesInfo
{
    public IList<ProductAttributeInfo> InstanceAttributes { get; set; }
    public IList<ProductAttributeInfo> ProductAttributes { get; set; }
    public int ProductInstanceId { get; set; }
    public IList<ProductAttributeInfo> VariantAttributes { get; set; }

    public ProductInstanceAttributesInfo()
    {
        InstanceAttributes = new List<ProductAttributeInfo>();
        ProductAttributes = new List<ProductAttributeInfo>();
        VariantAttributes = new List<ProductAttributeInfo>();
    }
}

/// <summary>
/// Offers one slot per value type: bool, date, decimal, entity id, int, memo, string and url.
/// Nothing in this type limits how many slots are filled for a given ProductAttributeId.
/// </summary>
[System.Diagnostics.DebuggerDisplay("ProductInstanceAttributeValue Id={Id}")]
public class ProductInstanceAttributeValue : IProductAttributeValue
{
    public bool? BoolValue { get; set; }
    public DateTimeOffset? DateValue { get; set; }
    public decimal? DecimalValue { get; set; }
    public int? EntityIdValue { get; set; }
    public int Id { get; set; }
    public int? IntValue { get; set; }
    public string MemoValue { get; set; }
    public ProductAttribute ProductAttribute { get; set; }
    public int ProductAttributeId { get; set; }
    public string StringValue { get; set; }
    public string UrlValue { get; set; }
}

/// <summary>
/// Holds separate decimal amounts for new, used and general stock accounts beside StockValue for
/// one InstanceId. No sum or other relation between them is enforced here.
/// </summary>
public class ProductInstanceBookedInfo
{
    public decimal BookedOnNewStockAccounts { get; set; }
    public decimal BookedOnStockAccounts { get; set; }
    public decimal BookedOnUsedStockAccounts { get; set; }
    public int InstanceId { get; set; }
    public decimal StockValue { get; set; }
}

/// <summary>
/// One cost line against an instance. The product booked as the cost is identified by
/// CostProductId, with optional variant and instance ids next to it.
/// </summary>
[System.Diagnostics.DebuggerDisplay("ProductInstanceCostRecord Id={Id}")]
public class ProductInstanceCostRecord
{
    /// <summary>
    /// Both CostDate and StockDate are non-nullable, so each defaults to the minimum DateTimeOffset
    /// when not set.
    /// </summary>
    public DateTimeOffset CostDate { get; set; }
    public int CostProductId { get; set; }
    public int? CostProductInstanceId { get; set; }
    public int? CostProductVariantId { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public string DisplayName { get; set; }
    public ExternalStockEntryReference ExternalReference { get; set; }
    public int Id { get; set; }
    public bool IsArchived { get; set; }
    /// <summary>
    /// Kept as a flag of its own, next to IsArchived and IsPartSale, and separate from Total, which
    /// is stored as given.
    /// </summary>
    public bool IsExcludedFromStockValue { get; set; }
    public bool IsPartSale { get; set; }
    public int OrganizationalUnitId { get; set; }
    public ProductInstance ProductInstance { get; set; }
    public int ProductInstanceId { get; set; }
    public int ProductLocationId { get; set; }
    /// <summary>
    /// Decimal rather than int, so fractional quantities such as 0.5 can be carried.
    /// </summary>
    public decimal Quantity { get; set; }
    public string SourceIdentifier { get; set; }
    public string SourceType { get; set; }
    public StockAppendix StockAppendix { get; set; }
    public int? StockAppendixId { get; set; }
    public DateTimeOffset StockDate { get; set; }
    public decimal Total { get; set; }
}

/// <summary>
/// A create call returns only the new instance id here; the full record has to be fetched
/// separately.
/// </summary>
public class ProductInstanceCreateResult
{
    public int ProductInstanceId { get; set; }
}

[System.Diagnostics.DebuggerDisplay("ProductInstanceDescriptor Id={Id}")]
public class ProductInstanceDescriptor
{
    /// <summary>
    /// Extra descriptor fields are wrapped in Optional, separate from the always-present id,
    /// display value and product ids.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<ProductInstanceDescriptorAdditionalProperties> AdditionalProperties { get; set; }
    public int? BarcodeId { get; set; }
    public string DisplayValue { get; set; }
    public int Id { get; set; }
    public bool IsSerialNumberAutomaticallyGenerated { get; set; }
    public int ProductId { get; set; }
    public int? ProductVariantId { get; set; }
}

public class ProductInstanceDescriptorAdditionalProperties
{
    public string Identifier { get; set; }
    public int? OwnerActorId { get; set; }
    public string SerialNumber { get; set; }
    public DateTimeOffset? ServiceInitiationDate { get; set; }
    public string WorkflowTypeDisplayName { get; set; }
    public int? WorkflowTypeId { get; set; }
}

/// <summary>
/// Search criteria for instances. Every criterion is wrapped in the core Optional type, and
/// criteria come in four kinds: id lists, text patterns, ranges or date-range filters, and
/// tri-state BoolFilterOptions.
/// </summary>
public class ProductInstanceFilter
{
    public Qualara.Core.Contract.Api.Optional<IList<int>> ActualStockOrganizationalUnitIds { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> AddressLine1Pattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<InventoryAttributeValueFilter>> AttributeValueFilters { get; set; }
    /// <summary>
    /// Count and price criteria use Range of nullable decimal, so either bound of a range can be
    /// left null.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<decimal?>> AvailableCountTotal { get; set; }
    public Qualara.Core.Contract.Api.Optional<DateTimeOffset> AvailableOnDate { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> BarcodePattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<int>> CommunicationWorkflowTypeIds { get; set; }
    /// <summary>
    /// For construction, service, last-serviced and the addition and removal dates, the filter
    /// offers NullableDateRangeFilter types. For LastAdditionDate, LastRemovalDate and
    /// ServiceInitiationDate, a plain Range of nullable DateTimeOffset exists as well.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> ConstructionDateFilter { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<decimal?>> CostPriceRange { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> CountryPattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> CreatedAt { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<int>> CreatedOnStockOrganizationalUnitIds { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<int>> CurrentOwnerActorIds { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> DisplayNamePattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> ExactMatchPattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> ExternalNumberPattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> IdentifierPattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<string>> Identifiers { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<int>> IdsToExclude { get; set; }
    /// <summary>
    /// Uses BoolFilterOptions instead of a bool, so the filter is not limited to a plain true or
    /// false.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsAddressPresented { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsSecondHand { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsSerialNumberAutomaticallyGenerated { get; set; }
    /// <summary>
    /// Takes lists of state values, so several sold or used states can be given in one filter.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<IList<ProductInstanceIsSoldState>> IsSoldStates { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<ProductInstanceIsUsedState>> IsUsedStates { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> LastAdditionDate { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> LastAdditionDateFilter { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> LastRemovalDate { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> LastRemovalDateFilter { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> LastServicedAtFilter { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<int>> MainSupplierActorIds { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> MainSupplierIdentifierPattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<DateTimeOffset> ModifiedAfter { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> PostalCodePattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> PostalDistrictPattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<string>> ProductCategoryIdentifiersToExclude { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<int>> ProductCategoryIds { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<int>> ProductIds { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<int>> ProductInstanceIds { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<int>> ProductVariantIds { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<decimal?>> PurchasePriceRange { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> RegistrationNumberPattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<ProductInstanceRelatedSalesOrderFilter> RelatedSalesOrderFilter { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<decimal?>> ReservedCountTotal { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<decimal?>> SalesPriceRange { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> SearchPattern { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> SerialNumberPattern { get; set; }
    /// <summary>
    /// Typed as a concrete List&lt;string&gt;, unlike the IList&lt;string&gt; of
    /// SerialNumbersToExclude, so an array cannot be assigned to it directly.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<string>> SerialNumbers { get; set; }
    public Qualara.Core.Contract.Api.Optional<IList<string>> SerialNumbersToExclude { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableDateRangeFilter> ServiceInitiationDateFilter { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> ServiceInitiationDateRange { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> SoldDateRange { get; set; }
    public Qualara.Core.Contract.Api.Optional<ProductInstanceStockAvailabilityFilter> StockAvailabilityFilter { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<decimal?>> StockCountTotal { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<DateTimeOffset?>> UpdatedAt { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> UseAdditionalDisplayNameSearch { get; set; }
    /// <summary>
    /// Uses NullableEntityIdFilter for the using actor, while owners and suppliers are filtered by
    /// plain id lists.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.NullableEntityIdFilter> UsedByActor { get; set; }
}

/// <summary>
/// A record kept for one instance, with its own copies of price, ownership, state and workflow
/// values, classified by Kind. CostPrice is nullable here although ProductInstance.CostPrice is
/// not.
/// </summary>
[System.Diagnostics.DebuggerDisplay("ProductInstanceHistoricRecord Id={Id}")]
public class ProductInstanceHistoricRecord
{
    public decimal? CostPrice { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public string DisplayName { get; set; }
    public ExternalEntityReference ExternalEntityReference { get; set; }
    public bool? ForcedSaleAsNew { get; set; }
    public int Id { get; set; }
    public decimal? InitialCost { get; set; }
    public bool IsSecondHand { get; set; }
    public bool IsUsed { get; set; }
    public ProductInstanceHistoricRecordKind Kind { get; set; }
    public decimal? Overprice { get; set; }
    public int? OwnerActorId { get; set; }
    public string OwnerName { get; set; }
    public ProductInstance ProductInstance { get; set; }
    public int ProductInstanceId { get; set; }
    public decimal? PurchasePrice { get; set; }
    public decimal? PurchasePriceVatRate { get; set; }
    public string RegistrationNumber { get; set; }
    public decimal? SalesPrice { get; set; }
    public DateTimeOffset? SoldAt { get; set; }
    /// <summary>
    /// StockDate is required as a value type, while SoldAt stays nullable.
    /// </summary>
    public DateTimeOffset StockDate { get; set; }
    public CommunicationWorkflowType WorkflowType { get; set; }
    public int? WorkflowTypeId { get; set; }
}

/// <summary>
/// A page that holds only instance ids; Entries starts as an empty list of int.
/// </summary>
public class ProductInstanceIdsPageResult : IPageResult<int>
{
    public IList<int> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public ProductInstanceIdsPageResult()
    {
        Entries = new List<int>();
    }
}

/// <summary>
/// Flattened view of an instance, with product, category and variant names and ids as plain fields
/// instead of nested objects. It carries no cost, history, rental or attribute collections.
/// </summary>
public class ProductInstanceInfo
{
    public int ActualStockOrganizationalUnitId { get; set; }
    public ProductInstanceAddress Address { get; set; }
    public ProductBarCode BarCode { get; set; }
    public int CategoryId { get; set; }
    public string CategoryIdentifier { get; set; }
    public int? CommunicationWorkflowTypeId { get; set; }
    public DateTimeOffset? ConstructionDate { get; set; }
    public decimal CostPrice { get; set; }
    public ProductInstanceOwner CurrentOwner { get; set; }
    public decimal? DiscountSalesPrice { get; set; }
    public string DisplayName { get; set; }
    public string ExternalNumber { get; set; }
    public int Id { get; set; }
    public string Identifier { get; set; }
    public decimal? InitialCost { get; set; }
    public bool IsSecondHand { get; set; }
    public bool IsSerialNumberAutomaticallyGenerated { get; set; }
    public bool IsUsed { get; set; }
    public DateTimeOffset? IsUsedSince { get; set; }
    public DateTimeOffset? LastServicedAt { get; set; }
    public int OrganizationalUnitId { get; set; }
    public int? PrimaryImageId { get; set; }
    public string ProductDisplayName { get; set; }
    public int ProductId { get; set; }
    public string ProductIdentifier { get; set; }
    public int? ProductVariantId { get; set; }
    public decimal? PurchasePrice { get; set; }
    public string RegistrationNumber { get; set; }
    /// <summary>
    /// Non-nullable here, unlike ProductInstance.SalesPrice, so a missing price shows as 0 in this
    /// view.
    /// </summary>
    public decimal SalesPrice { get; set; }
    public string SerialNumber { get; set; }
    public DateTimeOffset? ServiceInitiationDate { get; set; }
    public DateTimeOffset? SoldAt { get; set; }
    public InventoryItemSalesPriceInfo UnderlyingSalesPriceInfo { get; set; }
    public string VariantDisplayName { get; set; }
}

public class ProductInstanceInfoPageResult : IPageResult<ProductInstanceInfo>
{
    public IList<ProductInstanceInfo> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public ProductInstanceInfoPageResult()
    {
        Entries = new List<ProductInstanceInfo>();
    }
}

/// <summary>
/// The debugger display shows SystemName next to Id, for example ProductInstanceInstalmentPlan Id=3
/// SystemName=Monthly12.
/// </summary>
[System.Diagnostics.DebuggerDisplay("ProductInstanceInstalmentPlan Id={Id} SystemName={SystemName}")]
public class ProductInstanceInstalmentPlan
{
    public ModificationInfo CreatedInfo { get; set; }
    public string DisplayName { get; set; }
    public decimal FinancialCosts { get; set; }
    public int Id { get; set; }
    public bool IsDefault { get; set; }
    public decimal PeriodFee { get; set; }
    /// <summary>
    /// A plain int count of periods; no range check is made in this type.
    /// </summary>
    public int PeriodsCount { get; set; }
    public decimal ServiceFee { get; set; }
    public string SystemName { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}

public class ProductInstanceInstalmentPlanPagedResult : IPageResult<ProductInstanceInstalmentPlan>
{
    public IList<ProductInstanceInstalmentPlan> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public ProductInstanceInstalmentPlanPagedResult()
    {
        Entries = new List<ProductInstanceInstalmentPlan>();
    }
}

public class ProductInstanceInstalmentPlanSortInfo
{
    /// <summary>
    /// The required modifier makes any object initializer set both Property and SortDirection, or
    /// the code does not compile.
    /// </summary>
    public required ProductInstanceInstalmentPlanSortProperty Property { get; set; }
    public required Qualara.Core.Contract.Api.SortDirection SortDirection { get; set; }
}

/// <summary>
/// Holds the computed figures for one plan: price, per-period payment and annual percentage rate.
/// They are stored as given and not recalculated here.
/// </summary>
public class ProductInstanceInstalmentSummary
{
    public decimal AnnualPercentageRate { get; set; }
    public ProductInstanceInstalmentPlan InstalmentPlan { get; set; }
    public decimal PeriodPaymentAmount { get; set; }
    public decimal Price { get; set; }
}

/// <summary>
/// Summary is a reference that may be null; which ResultCode values come with a summary is not
/// decided in this type.
/// </summary>
public class ProductInstanceInstalmentSummaryResult
{
    public ProductInstanceInstalmentSummaryResultCode ResultCode { get; set; }
    public ProductInstanceInstalmentSummary Summary { get; set; }
}

/// <summary>
/// Last addition and removal dates for one instance at one stock unit, with an UpdatedAt stamp;
/// both dates may be null.
/// </summary>
[System.Diagnostics.DebuggerDisplay("ProductInstanceInventoryEntriesDataSnapshot Id={Id}")]
public class ProductInstanceInventoryEntriesDataSnapshot
{
    public int Id { get; set; }
    public DateTimeOffset? LastAdditionDate { get; set; }
    public DateTimeOffset? LastRemovalDate { get; set; }
    public int ProductInstanceId { get; set; }
    public int StockOuId { get; set; }
    public DateTimeOffset UpdatedAt { get; set; }
}

public class ProductInstanceLastSellingCostPrice
{
    public decimal? CostPrice { get; set; }
}

/// <summary>
/// Its RelatedProducts list is separate from ProductInstance.RelatedProducts. The constructor
/// creates only this list and leaves ProductInstance null.
/// </summary>
public class ProductInstanceModel
{
    public CommunicationWorflowChange CommunicationWorkflowChange { get; set; }
    public ProductInstance ProductInstance { get; set; }
    public List<InstanceRelatedProduct> RelatedProducts { get; set; }

    public ProductInstanceModel()
    {
        RelatedProducts = new List<InstanceRelatedProduct>();
    }
}

public class ProductInstanceOverpriceRegulation
{
    public decimal Amount { get; set; }
    public ExternalStockEntryReference PurchaseEntryReference { get; set; }
}

[System.Diagnostics.DebuggerDisplay("ProductInstanceOwner Id={Id}")]
public class ProductInstanceOwner
{
    public string DisplayName { get; set; }
    public int OwnerActorId { get; set; }
}

/// <summary>
/// Extra per-instance data for a page, matched to entries by ProductInstanceId rather than by
/// position. Each extra value is Optional.
/// </summary>
public class ProductInstancePageAdditionalData
{
    public Qualara.Core.Contract.Api.Optional<int> ActualSalesAccountNumber { get; set; }
    public Qualara.Core.Contract.Api.Optional<InventoryItemSalesPriceInfo> GeneralEntityCurrentSalesPrice { get; set; }
    public Qualara.Core.Contract.Api.Optional<ProductInstanceInventoryEntriesDataSnapshot> InventoryEntriesData { get; set; }
    public Qualara.Core.Contract.Api.Optional<ProductSupplier> MainSupplier { get; set; }
    public int ProductInstanceId { get; set; }
}

/// <summary>
/// Entries, AdditionalDataRecords and StockInfo are three separate lists; the only link from
/// AdditionalDataRecords to an entry is ProductInstanceId.
/// </summary>
public class ProductInstancePageResult : IPageResult<ProductInstance>
{
    public List<ProductInstancePageAdditionalData> AdditionalDataRecords { get; set; }
    public IList<ProductInstance> Entries { get; set; }
    public int? OverallEntryCount { get; set; }
    /// <summary>
    /// This property initializer runs before the constructor body, so all three lists exist as soon
    /// as the object is created.
    /// </summary>
    public List<ProductInstanceStockInfo> StockInfo { get; set; } = new List<ProductInstanceStockInfo>();

    public ProductInstancePageResult()
    {
        AdditionalDataRecords = new List<ProductInstancePageAdditionalData>();
        Entries = new List<ProductInstance>();
    }
}

/// <summary>
/// Message form of a purchase. It carries the full instance with the tenant, sender module, event
/// type, creation time and a serialized message id used by the messaging contract.
/// </summary>
public class ProductInstancePurchasedMessage : Qualara.Core.Contract.Api.Messaging.IMessage, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public DateTimeOffset CreatedAt { get; set; }
    public string EventType { get; set; }
    public ProductInstance ProductInstance { get; set; }
    public string SenderModule { get; set; }
    public int SerializedMessageId { get; set; }
    public Qualara.Core.Contract.Api.System.Tenant.TenantDescriptor Tenant { get; set; }
}

/// <summary>
/// Purchase input for one instance. OrganizationalUnitId, ProductInstanceId and StockDate are plain
/// values, while every other field is Optional.
/// </summary>
public class ProductInstancePurchasedNotification
{
    public Qualara.Core.Contract.Api.Optional<StockAppendixSourceInfo> AppendixSource { get; set; }
    public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.EntityDescriptor> Customer { get; set; }
    public Qualara.Core.Contract.Api.Optional<ExternalEntityReference> ExternalReference { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IsSecondHand { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IsUsed { get; set; }
    public int OrganizationalUnitId { get; set; }
    public Qualara.Core.Contract.Api.Optional<ProductInstanceOverpriceRegulation> OverpriceRegulation { get; set; }
    public int ProductInstanceId { get; set; }
    public Qualara.Core.Contract.Api.Optional<ProductInstancePurchasePrice> PurchasePrice { get; set; }
    public DateTimeOffset StockDate { get; set; }
}

/// <summary>
/// Echoes the instance id with a result code, so a caller can match each outcome to the
/// notification it sent.
/// </summary>
public class ProductInstancePurchasedNotificationResult
{
    public int ProductInstanceId { get; set; }
    public ProductInstancePurchasedNotificationResultCode ResultCode { get; set; }
}
