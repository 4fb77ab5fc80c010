using Qualara.Core.Contract.Api;
using System;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Describes product selection criteria.
/// </summary>
public interface IProductFilterModel
{
	/// <summary>
	/// Attribute value filters to be applied using AND condition. Default is null.
	/// </summary>
	public Optional<IList<InventoryAttributeValueFilter>> AttributeValueFilters { get; set; }

	/// <summary>
	/// Availability in location filters to be applied using AND condition. Default is null.
	/// </summary>
	public Optional<IList<ProductAvailabilityInLocationFilterModel>> AvailabilityInLocationFilters { get; set; }

	/// <summary>
	/// Availability on date according to prefetched in product information.
	/// Used when filtering by available counts and deriving variant count.
	/// </summary>
	public Optional<DateTimeOffset> AvailabilityOnDate { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether search is performed against product items according to product availability.
	/// Default: Both.
	/// </summary>
	public Optional<BoolFilterOptions> AvailabilityOptions { get; set; }

	/// <summary>
	/// Gets or sets options for total stock availability for product and variants in different availability units.
	/// AvailabilityOptions are ignored if set. Default is null.
	/// </summary>
	public Optional<StockAvailabilityFilterOptions> AvailabilityOptionsTotal { get; set; }

	/// <summary>
	/// Bar codes to be applied using OR condition. Default is null.
	/// </summary>
	public Optional<IList<string>> BarCodes { get; set; }

	/// <summary>
	/// Category ids representing conditions to be applied using OR condition. Default: Empty collection - return all.
	/// </summary>
	public Optional<IList<int>> CategoryIds { get; set; }

	/// <summary>
	/// Composed product id collection representing optional filtering to load only not hierarchically connected products.
	/// </summary>
	public Optional<IList<int>> ComposedProductIds { get; set; }

	/// <summary>
	/// Filter for product's CostPrice to be applied. Only results where CostPrice is equal or inside range described in filter will be included. Default is null.
	/// </summary>
	public Optional<NullableDecimalRangeFilter> CostPriceFilter { get; set; }

	/// <summary>
	/// Max and min created at bounds to restrict search by creation date. Default: full range - no restriction.
	/// </summary>
	public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

	/// <summary>
	/// Users that created product item in QUALARA. Default - empty (all of them are included).
	/// </summary>
	public Optional<IList<int>> CreatedByUserIds { get; set; }

	/// <summary>
	/// Ids of the ordinal sales price types to filter. Default: null (no restriction).
	/// Multiple sales price types are applied using OR operator between them.
	/// </summary>
	public Optional<IList<int>> CurrentOrdinalSalesPriceTypeIds { get; set; }

	/// <summary>
	/// Ids of the sales price types to filter. Default: null (no restriction).
	/// Multiple sales price types are applied using OR operator between them.
	/// </summary>
	public Optional<IList<int>> CurrentSalesPriceTypeIds { get; set; }

	/// <summary>
	/// Min and max date bounds to restrict search by date of last modification of current sales price. Default: null - no restriction.
	/// </summary>
	public Optional<Range<DateTimeOffset?>> CurrentSalesPriceUpdatedAt { get; set; }

	/// <summary>
	/// Min and max date filter to restrict search by date of last modification of current sales price. Default: null - no restriction.
	/// </summary>
	public Optional<NullableDateRangeFilter> CurrentSalesPriceUpdatedAtFilter { get; set; }

	/// <summary>
	/// Total sold count in the current year for the product.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> CurrentYearSoldCountRange { get; set; }

	/// <summary>
	/// Filter to get products with defined sales price for selected sales price types.
	/// </summary>
	public Optional<IList<int>> DefinedSalesPriceTypeIds { get; set; }

	/// <summary>
	/// Pattern for full text search in product description. Default is null.
	/// </summary>
	public Optional<string> DescriptionPattern { get; set; }

	/// <summary>
	/// Pattern for full text search in product display name. If nothing is set, ProductFilter.WildcardPattern is used. Default is null.
	/// </summary>
	public Optional<string> DisplayNamePattern { get; set; }

	/// <summary>
	/// Options that decide whether to include disabled, enabled or both groups of values. Default: Both.
	/// </summary>
	public Optional<EnableStateOptions> EnableStateOptions { get; set; }

	/// <summary>
	/// Ids of ExcludedIds. Default - empty (include all of them).
	/// </summary>
	public Optional<IList<int>> ExcludedIds { get; set; }

	/// <summary>
	/// Pattern for full text search identifier. Default: null.
	/// </summary>
	public Optional<string> ForegroundBarcodePattern { get; set; }

	/// <summary>
	/// GTIN search pattern for global trade item number. Default is null.
	/// </summary>
	public Optional<string> GlobalTradeItemNumberPattern { get; set; }

	/// <summary>
	/// Global trade item numbers to be applied using OR condition. Default is null.
	/// </summary>
	public Optional<IList<string>> GlobalTradeItemNumbers { get; set; }

	/// <summary>
	/// Options to filter product or any of its variant images. Default: All products.
	/// </summary>
	public Optional<BoolFilterOptions> HasImagesOrVariantsWithImagesOptions { get; set; }

	/// <summary>
	/// Options to filter product images. Default: All products.
	/// </summary>
	public Optional<BoolFilterOptions> HasProductImagesOptions { get; set; }

	/// <summary>
	/// Options to filter variants images. Default: All products.
	/// </summary>
	public Optional<BoolFilterOptions> HasVariantsWithImagesOptions { get; set; }

	/// <summary>
	/// Pattern for full text search identifier. Default: null.
	/// </summary>
	public Optional<string> IdentifierPattern { get; set; }

	/// <summary>
	/// Identifiers to be applied using OR condition. Default is null.
	/// </summary>
	public Optional<IList<string>> Identifiers { get; set; }

	/// <summary>
	/// Ids of Ids. Default - empty (include all of them).
	/// </summary>
	public Optional<IList<int>> Ids { get; set; }

	/// <summary>
	/// Flag indication whether to perform search in included or excluded in search products.
	/// Default: spcified by IncludedInSearchOptions.
	/// </summary>
	public Optional<bool> IgnoreIncludedInSearch { get; set; }

	/// <summary>
	/// Represents options to search included in search it not. Default: Both.
	/// </summary>
	public Optional<BoolFilterOptions> IncludedInSearchOptions { get; set; }

	/// <summary>
	/// Shows items that are marked as disabled.Default: Not set.
	/// </summary>
	public Optional<bool> IncludeHiddenInCashRegister { get; set; }

	/// <summary>
	/// Represents information if composition kinds is to be included in hierarchy of products.
	/// </summary>
	public Optional<ProductKind[]> IncludeKind { get; set; }

	/// <summary>
	/// Options to define search by deleted flag. Default: Both.
	/// </summary>
	public Optional<BoolFilterOptions> IsDeletedOptions { get; set; }

	/// <summary>
	/// Product intance capability filter options.
	/// </summary>
	public Optional<BoolFilterOptions> IsProductInstancesSupportedOptions { get; set; }

	/// <summary>
	/// Product variant capability filter options.
	/// </summary>
	public Optional<BoolFilterOptions> IsProductVariantsSupportedOptions { get; set; }

	/// <summary>
	/// Total sold count in the last 30 days for the product.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> Last30DaysSoldCountRange { get; set; }

	/// <summary>
	/// Total sold count in the last 3 months for the product.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> Last3MonthsSoldCountRange { get; set; }

	/// <summary>
	/// Total sold count in the last 6 months for the product.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> Last6MonthsSoldCountRange { get; set; }

	/// <summary>
	/// Filter to restrict date filtering by last operation dates.
	/// </summary>
	public Optional<ProductLastOperationDatesFilter> LastOperationDatesFilter { get; set; }

	/// <summary>
	/// Minimal and maximal date of last settlement confirmation restricting search. Default: full range - no restriction.
	/// </summary>
	public Optional<Range<DateTimeOffset?>> LastSettlementDate { get; set; }

	/// <summary>
	/// Minimal and maximal filter for date of last settlement confirmation restricting search. Default: null - no restriction.
	/// </summary>
	public Optional<NullableDateRangeFilter> LastSettlementDateFilter { get; set; }

	/// <summary>
	/// Minimal and maximal date of last stock availability change restricting search. Default: full range - no restriction.
	/// </summary>
	public Optional<Range<DateTimeOffset?>> LastStockDate { get; set; }

	/// <summary>
	/// Minimal and maximal date of last stock availability change restricting search. Default: null - no restriction.
	/// </summary>
	public Optional<NullableDateRangeFilter> LastStockDateFilter { get; set; }

	/// <summary>
	/// Total sold count during the product lifetime.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> LifetimeSoldCountRange { get; set; }

	/// <summary>
	/// Location identifiers to filter by.
	/// </summary>
	public Optional<IList<int>> LocationIds { get; set; }

	/// <summary>
	/// Ids product's main supplier's IActor. Default - empty (all product's are included)
	/// </summary>
	public Optional<IList<int>> MainSupplierActorIds { get; set; }

	/// <summary>
	/// Pattern for full text search main supplier identifier. Default: null.
	/// </summary>
	public Optional<string> MainSupplierIdentifierPattern { get; set; }

	/// <summary>
	/// Ids product's manufacturer's IActor. Default - empty (all product's are included).
	/// </summary>
	public Optional<IList<int>> ManufacturerActorIds { get; set; }

	/// <summary>
	/// Max and min min purchase quantity bounds to restrict search by maximal purchase quantity. Default: full range - no restriction.
	/// </summary>
	public Optional<Range<decimal?>> MaxPurchaseQuantityRange { get; set; }

	/// <summary>
	/// Max and min Min purchase quantity bounds to restrict search by minimal purchase quantity. Default: full range - no restriction.
	/// </summary>
	public Optional<Range<decimal?>> MinPurchaseQuantityRange { get; set; }

	/// <summary>
	/// Date and time for which products with modification date after it are to be searched.
	/// </summary>
	public Optional<DateTimeOffset> ModifiedAfter { get; set; }

	/// <summary>
	/// Filter to get products with not defined sales price for selected sales price types.
	/// </summary>
	public Optional<IList<int>> NotDefinedSalesPriceTypeIds { get; set; }

	/// <summary>
	/// Phased out filter options.
	/// </summary>
	public Optional<BoolFilterOptions> PhasedOutOptions { get; set; }

	/// <summary>
	/// Total sold count in the previous year for the product.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> PreviousYearSoldCountRange { get; set; }

	/// <summary>
	/// Filter to restrict final query of products to load properties that will be loaded in each product request.
	/// </summary>
	public Optional<ProductProperties> PropertiesToLoad { get; set; }

	/// <summary>
	/// Ids of related products.
	/// </summary>
	public Optional<IList<int>> RelatedProductIds { get; set; }

	/// <summary>
	/// Reserved count range.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> ReservedCountRange { get; set; }

	/// <summary>
	/// Reserved count total range.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> ReservedCountTotalRange { get; set; }

	/// <summary>
	/// Sales Price Difference filters to be applied using OR condition. Default is null.
	/// </summary>
	public Optional<IList<ProductSalesPriceDifferenceFilter>> SalesPriceDifferenceFilters { get; set; }

	/// <summary>
	/// Sales Price filters to be applied using OR condition. Default is null.
	/// </summary>
	public Optional<IList<ProductSalesPriceFilter>> SalesPriceFilters { get; set; }

	/// <summary>
	/// Pattern for full text search. User input should be escaped except for asterix, question marks and spaces. Default - null.
	/// </summary>
	public Optional<string> SearchPattern { get; set; }

	/// <summary>
	/// Ids product's search tags. Default - empty (all product's are included).
	/// </summary>
	public Optional<IList<int>> SearchTagIds { get; set; }

	/// <summary>
	/// Filter to restrict search for search tags. Default - Include all products.
	/// </summary>
	public Optional<CollectionEntityIdsFilter> SearchTagIdsFilter { get; set; }

	/// <summary>
	/// Filter to restrict search based on product search tags. Default - Ignore - search by all products.
	/// </summary>
	public Optional<NullableSelectedIds> SearchTagSelectedIds { get; set; }

	/// <summary>
	/// Total count range - used for complex conditions involving non-leaf product items.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> StockCountRange { get; set; }

	/// <summary>
	/// Total count range - used for complex conditions involving non-leaf product items.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> StockCountTotalRange { get; set; }

	/// <summary>
	/// Location ids for which to apply search. If empty, each available location within current IOrganizationalUnit is match.
	/// </summary>
	public Optional<IList<int>> StockLocationIds { get; set; }

	/// <summary>
	/// Ids product's supplier's IActor. Default - empty (all product's are included)
	/// </summary>
	public Optional<IList<int>> SupplierActorIds { get; set; }

	/// <summary>
	/// Representing ids for searching unit types.
	/// </summary>
	public Optional<NullableEntityIdsFilter> UnitTypeIdsFilter { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether search is performed against product's DisplayName and NormalizedDisplayName as well as AdditonalDisplayName and NormalizedAdditionalName.
	/// Default: true.This options means that product itself without variants will be matched according to given searchPattern.
	/// This can be used for example when barcode search is applied and product matches on DisplayName and variants in IAvailableProducts list what are matched by barcode.
	/// </summary>
	public Optional<bool> UseAdditionalDisplayNameSearch { get; set; }

	/// <summary>
	/// Total sold count in the year before the previous year for the product.
	/// </summary>
	public Optional<RangeWithComparisonKind<decimal?>> YearBeforePreviousSoldCountRange { get; set; }
}
