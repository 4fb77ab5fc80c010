/*
 * Filter set for paging through product instance IDs. Only Offset and Count are required; every
 * other member is Optional or nullable, so a caller may leave it unset. Filters come in several
 * shapes: string patterns, explicit ID or string lists, exclusion lists, Range bounds on prices,
 * counts and dates, and BoolFilterOptions or state lists for flags. Several dates have both a
 * Range member and a NullableDateRangeFilter member, so a caller has two ways to express them.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceIdsPageRequest: IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// Stock units appear twice, once as actual stock here and once as creation stock in
        /// CreatedOnStockOrganizationalUnitIds.
        /// </summary>
        public Optional<IList<int>> ActualStockOrganizationalUnitIds { get; set; }
        public Optional<string> AddressLine1Pattern { get; set; }
        /// <summary>
        /// BoolFilterOptions is used here in place of a plain bool, as it is for the Is... flags
        /// further down.
        /// </summary>
        public Optional<BoolFilterOptions> AnyRemovalStockEntry { get; set; }
        public Optional<IList<InventoryAttributeValueFilter>> AttributeValueFilters { get; set; }
        /// <summary>
        /// The stock, available and reserved count totals all use decimal ranges whose element type
        /// is nullable.
        /// </summary>
        public Optional<Range<decimal?>> AvailableCountTotal { get; set; }
        public Optional<DateTimeOffset> AvailableOnDate { get; set; }
        public Optional<string> BarcodePattern { get; set; }
        public Optional<IList<int>> CommunicationWorkflowTypeIds { get; set; }
        public Optional<NullableDateRangeFilter> ConstructionDateFilter { get; set; }
        public Optional<Range<decimal?>> CostPriceRange { get; set; }
        public required int Count { get; set; }
        public Optional<string> CountryPattern { get; set; }
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
        public Optional<IList<int>> CreatedOnStockOrganizationalUnitIds { get; set; }
        public Optional<IList<int>> CurrentOwnerActorIds { get; set; }
        public Optional<string> DisplayNamePattern { get; set; }
        public Optional<string> ExactMatchPattern { get; set; }
        public Optional<string> ExternalNumberPattern { get; set; }
        public Optional<string> IdentifierPattern { get; set; }
        /// <summary>
        /// Exact identifier list, separate from the IdentifierPattern text match above it.
        /// </summary>
        public Optional<IList<string>> Identifiers { get; set; }
        /// <summary>
        /// Exclusion list of instance IDs that works alongside the inclusion list
        /// ProductInstanceIds.
        /// </summary>
        public Optional<IList<int>> IdsToExclude { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        public Optional<BoolFilterOptions> IsAddressPresented { get; set; }
        public Optional<BoolFilterOptions> IsSecondHand { get; set; }
        public Optional<BoolFilterOptions> IsSerialNumberAutomaticallyGenerated { get; set; }
        /// <summary>
        /// Sold and used states are lists of enum values rather than a single flag, so a caller can
        /// name several states.
        /// </summary>
        public Optional<IList<ProductInstanceIsSoldState>> IsSoldStates { get; set; }
        public Optional<IList<ProductInstanceIsUsedState>> IsUsedStates { get; set; }
        public Optional<Range<DateTimeOffset?>> LastAdditionDate { get; set; }
        /// <summary>
        /// Pairs with LastAdditionDate above; LastRemovalDate and ServiceInitiationDate follow the
        /// same pairing.
        /// </summary>
        public Optional<NullableDateRangeFilter> LastAdditionDateFilter { get; set; }
        public Optional<Range<DateTimeOffset?>> LastRemovalDate { get; set; }
        public Optional<NullableDateRangeFilter> LastRemovalDateFilter { get; set; }
        public Optional<NullableDateRangeFilter> LastServicedAtFilter { get; set; }
        public Optional<IList<int>> MainSupplierActorIds { get; set; }
        public Optional<string> MainSupplierIdentifierPattern { get; set; }
        public Optional<DateTimeOffset> ModifiedAfter { get; set; }
        public required int Offset { get; set; }
        public Optional<string> PostalCodePattern { get; set; }
        public Optional<string> PostalDistrictPattern { get; set; }
        /// <summary>
        /// Category exclusions use string identifiers, while ProductCategoryIds on the next line
        /// uses integer IDs.
        /// </summary>
        public Optional<IList<string>> ProductCategoryIdentifiersToExclude { get; set; }
        public Optional<IList<int>> ProductCategoryIds { get; set; }
        public Optional<IList<int>> ProductIds { get; set; }
        public Optional<IList<int>> ProductInstanceIds { get; set; }
        public Optional<IList<int>> ProductVariantIds { get; set; }
        public Optional<Range<decimal?>> PurchasePriceRange { get; set; }
        public Optional<string> RegistrationNumberPattern { get; set; }
        public Optional<ProductInstanceRelatedSalesOrderFilter> RelatedSalesOrderFilter { get; set; }
        public Optional<Range<decimal?>> ReservedCountTotal { get; set; }
        public Optional<Range<decimal?>> SalesPriceRange { get; set; }
        public Optional<string> SearchPattern { get; set; }
        public Optional<string> SerialNumberPattern { get; set; }
        /// <summary>
        /// The only list here declared as a concrete List rather than IList.
        /// </summary>
        public Optional<List<string>> SerialNumbers { get; set; }
        /// <summary>
        /// Serial numbers come in an exact list, an exclusion list and the SerialNumberPattern text
        /// match.
        /// </summary>
        public Optional<IList<string>> SerialNumbersToExclude { get; set; }
        public Optional<NullableDateRangeFilter> ServiceInitiationDateFilter { get; set; }
        public Optional<Range<DateTimeOffset?>> ServiceInitiationDateRange { get; set; }
        /// <summary>
        /// Sold date has only the Range form here, with no NullableDateRangeFilter counterpart.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> SoldDateRange { get; set; }
        public Optional<ProductInstanceStockAvailabilityFilter> StockAvailabilityFilter { get; set; }
        public Optional<Range<decimal?>> StockCountTotal { get; set; }
        public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
        public Optional<bool> UseAdditionalDisplayNameSearch { get; set; }
        /// <summary>
        /// The used-by-actor filter uses NullableEntityIdFilter instead of an ID list.
        /// </summary>
        public Optional<NullableEntityIdFilter> UsedByActor { get; set; }
    }
}
