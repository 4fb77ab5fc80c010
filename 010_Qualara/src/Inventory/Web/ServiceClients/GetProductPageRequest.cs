namespace Qualara.Inventory.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

/// <summary>
/// Defines request parameters and filtering options for querying product entities with comprehensive filtering, sorting, and pagination capabilities for inventory management systems
/// </summary>
public class GetProductPageRequest : IRequest, IGetEntryPageRequestBase
{
    /// <summary>
    /// Gets or sets a collection of <see cref="InventoryAttributeValueFilter"/> objects that allow specifying attribute value filters to select products based on custom attribute values.
    /// </summary>
    public Optional<IList<InventoryAttributeValueFilter>> AttributeValueFilters { get; set; }

    /// <summary>
    /// Optional collection of filters on the availability of products in locations
    /// </summary>
    public Optional<IList<ProductAvailabilityInLocationFilterModel>> AvailabilityInLocationFilters { get; set; }

    /// <summary>
    /// Optional date for which product availability is evaluated.
    /// </summary>
    public Optional<DateTimeOffset> AvailabilityOnDate { get; set; }

    /// <summary>
    /// Optional filter to determine whether only available products should be returned
    /// </summary>
    public Optional<BoolFilterOptions> AvailabilityOptions { get; set; }

    /// <summary>
    /// Optional stock availability filter evaluated against each product's total stock count
    /// </summary>
    public Optional<StockAvailabilityFilterOptions> AvailabilityOptionsTotal { get; set; }

    /// <summary>
    /// Optional collection of barcode strings to filter by specific product barcodes
    /// </summary>
    public Optional<IList<string>> BarCodes { get; set; }

    /// <summary>
    /// Gets or sets an optional collection of category identifiers used to filter or specify related categories.
    /// </summary>
    public Optional<IList<int>> CategoryIds { get; set; }

    /// <summary>
    /// Optional collection of composed product identifiers representing multi-component or bundled product entities in the inventory system
    /// </summary>
    public Optional<IList<int>> ComposedProductIds { get; set; }

    /// <summary>
    /// Optional filter criteria object used to constrain results based on the cost price range of each product entity
    /// </summary>
    public Optional<NullableDecimalRangeFilter> CostPriceFilter { get; set; }

    /// <summary>
    /// Gets or sets the required maximum number of items to return in a paginated request.
    /// </summary>
    public required int Count { get; set; }

    /// <summary>
    /// Gets or sets an optional range filter for the product creation date, allowing filtering by minimum and maximum creation timestamps.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

    /// <summary>
    /// Optional collection of user identifiers who created the products to filter by creator user IDs
    /// </summary>
    public Optional<IList<int>> CreatedByUserIds { get; set; }

    /// <summary>
    /// Optional collection of sales price type identifiers used to filter products based on their current sales price types
    /// </summary>
    public Optional<IList<int>> CurrentOrdinalSalesPriceTypeIds { get; set; }

    /// <summary>
    /// Optional collection of sales price type identifiers representing the current sales price types of products for filtering purposes
    /// </summary>
    public Optional<IList<int>> CurrentSalesPriceTypeIds { get; set; }

    /// <summary>
    /// Filters products based on the update timestamp of their current sales price, allowing specification of lower and upper bounds.
    /// </summary>
    public Optional<Range<DateTimeOffset?>> CurrentSalesPriceUpdatedAt { get; set; }

    /// <summary>
    /// Optional filter object specifying date range criteria used to filter products based on the modification timestamp of their current sales price
    /// </summary>
    public Optional<NullableDateRangeFilter> CurrentSalesPriceUpdatedAtFilter { get; set; }

    /// <summary>
    /// Optional sold count range for the current year filtered by comparison kind
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> CurrentYearSoldCountRange { get; set; }

    /// <summary>
    /// Optional collection of sales price type identifiers that are defined for products to filter by
    /// </summary>
    public Optional<IList<int>> DefinedSalesPriceTypeIds { get; set; }

    /// <summary>
    /// Gets or sets an optional string pattern used to filter products by their descriptive text content.
    /// </summary>
    public Optional<string> DescriptionPattern { get; set; }

    /// <summary>
    /// Optional string pattern for filtering products by their display names
    /// </summary>
    public Optional<string> DisplayNamePattern { get; set; }

    /// <summary>
    /// Optional filter criteria for specifying the enable state of product entities
    /// </summary>
    public Optional<EnableStateOptions> EnableStateOptions { get; set; }

    /// <summary>
    /// Gets or sets an optional list of product IDs to be excluded from the query results.
    /// </summary>
    public Optional<IList<int>> ExcludedIds { get; set; }

    /// <summary>
    /// Optional pattern used to filter products by their foreground barcode.
    /// </summary>
    public Optional<string> ForegroundBarcodePattern { get; set; }

    /// <summary>
    /// Optional Global Trade Item Number pattern used to filter products by their GTIN
    /// </summary>
    public Optional<string> GlobalTradeItemNumberPattern { get; set; }

    /// <summary>
    /// Optional collection of Global Trade Item Numbers used to filter products
    /// </summary>
    public Optional<IList<string>> GlobalTradeItemNumbers { get; set; }

    /// <summary>
    /// Filter for products that have images or have variants with images, this filter is independent of the HasProductImagesOptions and HasVariantsWithImagesOptions
    /// </summary>
    public Optional<BoolFilterOptions> HasImagesOrVariantsWithImagesOptions { get; set; }

    /// <summary>
    /// Gets or sets the filter option indicating whether to include only products that have associated images.
    /// </summary>
    public Optional<BoolFilterOptions> HasProductImagesOptions { get; set; }

    /// <summary>
    /// Gets or sets an optional boolean filter indicating whether to include only products that have variants with images.
    /// </summary>
    public Optional<BoolFilterOptions> HasVariantsWithImagesOptions { get; set; }

    /// <summary>
    /// Optional string pattern used to filter products by their identifier
    /// </summary>
    public Optional<string> IdentifierPattern { get; set; }

    /// <summary>
    /// Optional collection of string values used as filter criteria for product identifiers
    /// </summary>
    public Optional<IList<string>> Identifiers { get; set; }

    /// <summary>
    /// Collection of entity identifiers used to filter or select specific records in the request.
    /// </summary>
    public Optional<IList<int>> Ids { get; set; }

    /// <summary>
    /// Optional boolean indicating whether the search should ignore the included-in-search flag of products.
    /// </summary>
    public Optional<bool> IgnoreIncludedInSearch { get; set; }

    /// <summary>
    /// Optional boolean flag that determines whether to include all organizational units that are allowed for products
    /// </summary>
    public Optional<bool> IncludeAllowedOrganizationalUnits { get; set; }

    /// <summary>
    /// An optional filter that indicates if a product is included in search
    /// </summary>
    public Optional<BoolFilterOptions> IncludedInSearchOptions { get; set; }

    /// <summary>
    /// Optional boolean that determines whether products hidden in the cash register should be included in the results
    /// </summary>
    public Optional<bool> IncludeHiddenInCashRegister { get; set; }

    /// <summary>
    /// Optional array specifying which kinds of products to include in the query
    /// </summary>
    public Optional<ProductKind[]> IncludeKind { get; set; }

    /// <summary>
    /// Gets or sets an optional flag indicating whether the overall entry count should be included in the request.
    /// </summary>
    public bool? IncludeOverallEntryCount { get; set; }

    /// <summary>
    /// Optional boolean that determines whether shadow products are included in the result set
    /// </summary>
    public Optional<bool> IncludeShadow { get; set; }

    /// <summary>
    /// Optional filter on the deleted state of products
    /// </summary>
    public Optional<BoolFilterOptions> IsDeletedOptions { get; set; }

    /// <summary>
    /// Optional filter on whether products support product instances
    /// </summary>
    public Optional<BoolFilterOptions> IsProductInstancesSupportedOptions { get; set; }

    /// <summary>
    /// Optional filter on whether products support product variants
    /// </summary>
    public Optional<BoolFilterOptions> IsProductVariantsSupportedOptions { get; set; }

    /// <summary>
    /// Gets or sets the optional range filter for the total sold count within the last 30 days period.
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> Last30DaysSoldCountRange { get; set; }

    /// <summary>
    /// Optional range filter for the total sold count within the last three months period
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> Last3MonthsSoldCountRange { get; set; }

    /// <summary>
    /// Optional range filter for the product sold count over the last 6 months period
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> Last6MonthsSoldCountRange { get; set; }

    /// <summary>
    /// Optional filter on the last operation dates of products
    /// </summary>
    public Optional<ProductLastOperationDatesFilter> LastOperationDatesFilter { get; set; }

    /// <summary>
    /// Optional range filter on the date of the last settlement of products
    /// </summary>
    public Optional<Range<DateTimeOffset?>> LastSettlementDate { get; set; }

    /// <summary>
    /// Optional nullable date range filter on the date of the last settlement of products
    /// </summary>
    public Optional<NullableDateRangeFilter> LastSettlementDateFilter { get; set; }

    /// <summary>
    /// Optional range filter on the date of the last stock operation of products
    /// </summary>
    public Optional<Range<DateTimeOffset?>> LastStockDate { get; set; }

    /// <summary>
    /// Optional nullable date range filter on the date of the last stock operation of products
    /// </summary>
    public Optional<NullableDateRangeFilter> LastStockDateFilter { get; set; }

    /// <summary>
    /// Optional range filter for the total count of units sold over the product's lifetime
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> LifetimeSoldCountRange { get; set; }

    /// <summary>
    /// Optional collection of location identifiers to filter products by
    /// </summary>
    public Optional<IList<int>> LocationIds { get; set; }

    /// <summary>
    /// Optional request object specifying which product location properties to load for each product
    /// </summary>
    public Optional<ProductProductLocationPropertiesRequest> LocationPropertiesRequest { get; set; }

    /// <summary>
    /// Gets or sets an optional collection of main supplier business entity identifiers used to filter results by their associated primary supplier organizations.
    /// </summary>
    public Optional<IList<int>> MainSupplierActorIds { get; set; }

    /// <summary>
    /// Optional string pattern used to filter products by the identifier of their main supplier
    /// </summary>
    public Optional<string> MainSupplierIdentifierPattern { get; set; }

    /// <summary>
    /// Optional collection of business entity identifiers representing manufacturers used to filter products
    /// </summary>
    public Optional<IList<int>> ManufacturerActorIds { get; set; }

    /// <summary>
    /// Optional range filter for the maximum purchase quantity of a product
    /// </summary>
    public Optional<Range<decimal?>> MaxPurchaseQuantityRange { get; set; }

    /// <summary>
    /// Optional range filter for the minimum purchase quantity that can be ordered for a product
    /// </summary>
    public Optional<Range<decimal?>> MinPurchaseQuantityRange { get; set; }

    /// <summary>
    /// An optional timestamp that filters products to only include those that were modified after this specific point in time
    /// </summary>
    public Optional<DateTimeOffset> ModifiedAfter { get; set; }

    /// <summary>
    /// An optional collection of sales price type identifiers that are not defined for the products to filter by
    /// </summary>
    public Optional<IList<int>> NotDefinedSalesPriceTypeIds { get; set; }

    /// <summary>
    /// Gets or sets the offset value representing the number of records to skip before returning results.
    /// </summary>
    public required int Offset { get; set; }

    /// <summary>
    /// Optional identifier for the organizational unit, typically used to associate or reference resources or entities with a specific organizational unit.
    /// </summary>
    public Optional<int> OrganizationalUnitId { get; set; }

    /// <summary>
    /// Optional request object specifying which organizational unit specific product properties to load
    /// </summary>
    public Optional<ProductOrganizationalUnitPropertiesRequest> OrganizationalUnitPropertiesRequest { get; set; }

    /// <summary>
    /// Optional overall count of the original entries
    /// </summary>
    public Optional<int> OverallOriginalEntriesCount { get; set; }

    /// <summary>
    /// Optional parameter specifying which page entry properties to load for each product record
    /// </summary>
    public Optional<ProductPageEntryProperties> PageEntryPropertiesToLoad { get; set; }

    /// <summary>
    /// Optional filter on the phased-out state of products
    /// </summary>
    public Optional<BoolFilterOptions> PhasedOutOptions { get; set; }

    /// <summary>
    /// Gets or sets an optional range specifying the count of previous year sold units to filter the results by.
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> PreviousYearSoldCountRange { get; set; }

    /// <summary>
    /// Optional specification of which product properties should be included in the response output
    /// </summary>
    public Optional<ProductProperties> PropertiesToLoad { get; set; }

    /// <summary>
    /// Optional collection of related product identifiers to filter products by
    /// </summary>
    public Optional<IList<int>> RelatedProductIds { get; set; }

    /// <summary>
    /// Gets or sets the optional range of reserved count values used to filter products by reserved quantity.
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> ReservedCountRange { get; set; }

    /// <summary>
    /// Optional range filter on the total reserved count of products
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> ReservedCountTotalRange { get; set; }

    /// <summary>
    /// Gets or sets the collection of filters applied to sales price differences for the products.
    /// </summary>
    public Optional<IList<ProductSalesPriceDifferenceFilter>> SalesPriceDifferenceFilters { get; set; }

    /// <summary>
    /// Gets or sets an optional collection of product sales price filters applied to the product query.
    /// </summary>
    public Optional<IList<ProductSalesPriceFilter>> SalesPriceFilters { get; set; }

    /// <summary>
    /// Optional string pattern used to search products
    /// </summary>
    public Optional<string> SearchPattern { get; set; }

    /// <summary>
    /// Optional collection of search tag identifiers used to filter products
    /// </summary>
    public Optional<IList<int>> SearchTagIds { get; set; }

    /// <summary>
    /// Gets or sets the optional filter specification object for filtering results by search tag identifiers.
    /// </summary>
    public Optional<CollectionEntityIdsFilter> SearchTagIdsFilter { get; set; }

    /// <summary>
    /// Optional selection of search tag identifiers used to filter products by their search tags
    /// </summary>
    public Optional<NullableSelectedIds> SearchTagSelectedIds { get; set; }

    /// <summary>
    /// Flag that, when set to true, skips the initialization of the stock information for each inventory page entry
    /// </summary>
    public Optional<bool> SkipInitPageEntryStockInfo { get; set; }

    /// <summary>
    /// Gets or sets the collection of sorting information for the products.
    /// </summary>
    public IList<ProductSortInfo> SortInfo { get; set; }

    /// <summary>
    /// Gets or sets the optional range filter for the current stock count of the product.
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> StockCountRange { get; set; }

    /// <summary>
    /// Optional range with comparison kind for filtering based on total stock counts
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> StockCountTotalRange { get; set; }

    /// <summary>
    /// Optional collection of stock location identifiers used to filter the query results
    /// </summary>
    public Optional<IList<int>> StockLocationIds { get; set; }

    /// <summary>
    /// Optional collection of supplier entity identifiers used to filter products by their suppliers
    /// </summary>
    public Optional<IList<int>> SupplierActorIds { get; set; }

    /// <summary>
    /// Optional filter on the unit type identifiers of products
    /// </summary>
    public Optional<NullableEntityIdsFilter> UnitTypeIdsFilter { get; set; }

    /// <summary>
    /// Optional boolean flag indicating whether to search additional display names
    /// </summary>
    public Optional<bool> UseAdditionalDisplayNameSearch { get; set; }

    /// <summary>
    /// Gets or sets an optional range with comparison kind for filtering by sold counts during the year before previous year.
    /// </summary>
    public Optional<RangeWithComparisonKind<decimal?>> YearBeforePreviousSoldCountRange { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="GetProductPageRequest"/> class with an empty collection for sorting information.
    /// </summary>
    public GetProductPageRequest()
    {
        // SortInfo is a plain list rather than an Optional, so it starts out empty here. Callers
        // can then add sort entries straight away without a null check, and a new request always
        // carries a list. An empty list means the request names no sort criteria. Assigning null
        // afterwards bypasses this guarantee.
        this.SortInfo = new List<ProductSortInfo>();
    }
}
