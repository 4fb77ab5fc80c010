/*
 * Describes a product search as a set of criteria, each wrapped in Optional, so a caller fills in
 * only the criteria it needs. The criteria fall into exact id or value lists, text patterns, date
 * and decimal ranges, BoolFilterOptions switches and a few plain flags. The class holds no logic
 * and does not itself define how the criteria combine. Several topics have more than one
 * criterion, so a change to one may need the matching one checked too.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductFilterModel
    {
        public Optional<IList<InventoryAttributeValueFilter>> AttributeValueFilters { get; set; }
        public Optional<IList<ProductAvailabilityInLocationFilterModel>> AvailabilityInLocationFilters { get; set; }
        public Optional<DateTimeOffset> AvailabilityOnDate { get; set; }
        public Optional<BoolFilterOptions> AvailabilityOptions { get; set; }
        public Optional<StockAvailabilityFilterOptions> AvailabilityOptionsTotal { get; set; }
        /// <summary>
        /// Takes exact barcode values, unlike ForegroundBarcodePattern, which is a single string
        /// pattern.
        /// </summary>
        public Optional<IList<string>> BarCodes { get; set; }
        public Optional<IList<int>> CategoryIds { get; set; }
        public Optional<IList<int>> ComposedProductIds { get; set; }
        /// <summary>
        /// Cost price uses NullableDecimalRangeFilter. The sold, stock and reserved counts below
        /// use RangeWithComparisonKind of decimal?, so the two range shapes are not
        /// interchangeable.
        /// </summary>
        public Optional<NullableDecimalRangeFilter> CostPriceFilter { get; set; }
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
        public Optional<IList<int>> CreatedByUserIds { get; set; }
        public Optional<IList<int>> CurrentOrdinalSalesPriceTypeIds { get; set; }
        public Optional<IList<int>> CurrentSalesPriceTypeIds { get; set; }
        /// <summary>
        /// Two criteria cover the sales price update date: a raw Range of nullable DateTimeOffset
        /// here and a NullableDateRangeFilter next. LastSettlementDate and LastStockDate follow the
        /// same pairing, and nothing in this class stops both members of a pair being set.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> CurrentSalesPriceUpdatedAt { get; set; }
        public Optional<NullableDateRangeFilter> CurrentSalesPriceUpdatedAtFilter { get; set; }
        /// <summary>
        /// Each sold-count window (current year, last 30 days, 3 and 6 months, lifetime, previous
        /// year and the year before) gets its own decimal? range, so fractional bounds are
        /// possible.
        /// </summary>
        public Optional<RangeWithComparisonKind<decimal?>> CurrentYearSoldCountRange { get; set; }
        public Optional<IList<int>> DefinedSalesPriceTypeIds { get; set; }
        /// <summary>
        /// The Pattern properties take single strings, while Identifiers, BarCodes and
        /// GlobalTradeItemNumbers take lists of exact values.
        /// </summary>
        public Optional<string> DescriptionPattern { get; set; }
        public Optional<string> DisplayNamePattern { get; set; }
        public Optional<EnableStateOptions> EnableStateOptions { get; set; }
        /// <summary>
        /// ExcludedIds sits beside Ids as a separate list, and this class does not check the two
        /// for overlap.
        /// </summary>
        public Optional<IList<int>> ExcludedIds { get; set; }
        public Optional<string> ForegroundBarcodePattern { get; set; }
        public Optional<string> GlobalTradeItemNumberPattern { get; set; }
        public Optional<IList<string>> GlobalTradeItemNumbers { get; set; }
        public Optional<BoolFilterOptions> HasImagesOrVariantsWithImagesOptions { get; set; }
        public Optional<BoolFilterOptions> HasProductImagesOptions { get; set; }
        public Optional<BoolFilterOptions> HasVariantsWithImagesOptions { get; set; }
        public Optional<string> IdentifierPattern { get; set; }
        public Optional<IList<string>> Identifiers { get; set; }
        public Optional<IList<int>> Ids { get; set; }
        /// <summary>
        /// IgnoreIncludedInSearch is a plain bool, while IncludedInSearchOptions uses
        /// BoolFilterOptions. Both can be set together.
        /// </summary>
        public Optional<bool> IgnoreIncludedInSearch { get; set; }
        public Optional<BoolFilterOptions> IncludedInSearchOptions { get; set; }
        public Optional<bool> IncludeHiddenInCashRegister { get; set; }
        /// <summary>
        /// Takes an array of ProductKind, unlike the IList used by the other multi-value criteria.
        /// </summary>
        public Optional<ProductKind[]> IncludeKind { get; set; }
        public Optional<BoolFilterOptions> IsDeletedOptions { get; set; }
        public Optional<BoolFilterOptions> IsProductInstancesSupportedOptions { get; set; }
        public Optional<BoolFilterOptions> IsProductVariantsSupportedOptions { get; set; }
        public Optional<RangeWithComparisonKind<decimal?>> Last30DaysSoldCountRange { get; set; }
        public Optional<RangeWithComparisonKind<decimal?>> Last3MonthsSoldCountRange { get; set; }
        public Optional<RangeWithComparisonKind<decimal?>> Last6MonthsSoldCountRange { get; set; }
        public Optional<ProductLastOperationDatesFilter> LastOperationDatesFilter { get; set; }
        public Optional<Range<DateTimeOffset?>> LastSettlementDate { get; set; }
        public Optional<NullableDateRangeFilter> LastSettlementDateFilter { get; set; }
        public Optional<Range<DateTimeOffset?>> LastStockDate { get; set; }
        public Optional<NullableDateRangeFilter> LastStockDateFilter { get; set; }
        public Optional<RangeWithComparisonKind<decimal?>> LifetimeSoldCountRange { get; set; }
        public Optional<IList<int>> LocationIds { get; set; }
        public Optional<IList<int>> MainSupplierActorIds { get; set; }
        public Optional<string> MainSupplierIdentifierPattern { get; set; }
        public Optional<IList<int>> ManufacturerActorIds { get; set; }
        public Optional<Range<decimal?>> MaxPurchaseQuantityRange { get; set; }
        public Optional<Range<decimal?>> MinPurchaseQuantityRange { get; set; }
        /// <summary>
        /// ModifiedAfter and AvailabilityOnDate are single instants, not ranges.
        /// </summary>
        public Optional<DateTimeOffset> ModifiedAfter { get; set; }
        public Optional<IList<int>> NotDefinedSalesPriceTypeIds { get; set; }
        public Optional<BoolFilterOptions> PhasedOutOptions { get; set; }
        public Optional<RangeWithComparisonKind<decimal?>> PreviousYearSoldCountRange { get; set; }
        /// <summary>
        /// Typed ProductProperties, not a filter type like its neighbours.
        /// </summary>
        public Optional<ProductProperties> PropertiesToLoad { get; set; }
        public Optional<IList<int>> RelatedProductIds { get; set; }
        public Optional<RangeWithComparisonKind<decimal?>> ReservedCountRange { get; set; }
        public Optional<RangeWithComparisonKind<decimal?>> ReservedCountTotalRange { get; set; }
        public Optional<IList<ProductSalesPriceDifferenceFilter>> SalesPriceDifferenceFilters { get; set; }
        public Optional<IList<ProductSalesPriceFilter>> SalesPriceFilters { get; set; }
        public Optional<string> SearchPattern { get; set; }
        /// <summary>
        /// Search tags can be given three ways: a plain id list, a CollectionEntityIdsFilter and
        /// NullableSelectedIds. Each is a separate Optional, and all three can be set at once.
        /// </summary>
        public Optional<IList<int>> SearchTagIds { get; set; }
        public Optional<CollectionEntityIdsFilter> SearchTagIdsFilter { get; set; }
        public Optional<NullableSelectedIds> SearchTagSelectedIds { get; set; }
        public Optional<RangeWithComparisonKind<decimal?>> StockCountRange { get; set; }
        public Optional<RangeWithComparisonKind<decimal?>> StockCountTotalRange { get; set; }
        public Optional<IList<int>> StockLocationIds { get; set; }
        public Optional<IList<int>> SupplierActorIds { get; set; }
        public Optional<NullableEntityIdsFilter> UnitTypeIdsFilter { get; set; }
        public Optional<bool> UseAdditionalDisplayNameSearch { get; set; }
        public Optional<RangeWithComparisonKind<decimal?>> YearBeforePreviousSoldCountRange { get; set; }
    }
}
