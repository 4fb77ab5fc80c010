/*
 * Carries the paging, sorting and filtering parameters of a product instance page query as a plain
 * settable object with no logic of its own. Offset and Count are required members, so an object
 * initializer that omits either does not compile. Most filters are wrapped in Optional rather than
 * made nullable. The only members outside Optional are Count, Offset, IncludeOverallEntryCount and
 * SortInfo, and the constructor gives SortInfo an empty list before any initializer runs.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstancePageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<IList<int>> ActualStockOrganizationalUnitIds { get; set; }

        public Optional<string> AddressLine1Pattern { get; set; }

        public Optional<BoolFilterOptions> AnyRemovalStockEntry { get; set; }

        public Optional<IList<InventoryAttributeValueFilter>> AttributeValueFilters { get; set; }

        public Optional<Range<decimal?>> AvailableCountTotal { get; set; }

        public Optional<DateTimeOffset> AvailableOnDate { get; set; }

        public Optional<string> BarcodePattern { get; set; }

        public Optional<IList<int>> CommunicationWorkflowTypeIds { get; set; }

        /// <summary>
        /// Several date criteria come in two shapes: a NullableDateRangeFilter, as here, and a
        /// Range of nullable DateTimeOffset. LastAdditionDate and LastRemovalDate each exist in
        /// both shapes as separate properties, so a caller can set either one or both.
        /// </summary>
        public Optional<NullableDateRangeFilter> ConstructionDateFilter { get; set; }

        public Optional<Range<decimal?>> CostPriceRange { get; set; }

        /// <summary>
        /// Because Count is a required member, creating the request without setting it is a compile
        /// error. This type has no default or range check, so zero or negative values pass through
        /// unchanged.
        /// </summary>
        public required int Count { get; set; }

        public Optional<string> CountryPattern { get; set; }

        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

        public Optional<IList<int>> CreatedOnStockOrganizationalUnitIds { get; set; }

        public Optional<IList<int>> CurrentOwnerActorIds { get; set; }

        public Optional<string> DisplayNamePattern { get; set; }

        public Optional<string> ExactMatchPattern { get; set; }

        public Optional<string> ExternalNumberPattern { get; set; }

        public Optional<string> IdentifierPattern { get; set; }

        public Optional<IList<string>> Identifiers { get; set; }

        public Optional<IList<int>> IdsToExclude { get; set; }

        /// <summary>
        /// This is a plain nullable bool rather than an Optional, so its unset state is null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<BoolFilterOptions> IsAddressPresented { get; set; }

        public Optional<BoolFilterOptions> IsSecondHand { get; set; }

        public Optional<BoolFilterOptions> IsSerialNumberAutomaticallyGenerated { get; set; }

        /// <summary>
        /// IsSoldStates and IsUsedStates take lists of the enums declared alongside, so several
        /// states can be listed in one request.
        /// </summary>
        public Optional<IList<ProductInstanceIsSoldState>> IsSoldStates { get; set; }

        public Optional<IList<ProductInstanceIsUsedState>> IsUsedStates { get; set; }

        public Optional<Range<DateTimeOffset?>> LastAdditionDate { get; set; }

        public Optional<NullableDateRangeFilter> LastAdditionDateFilter { get; set; }

        public Optional<Range<DateTimeOffset?>> LastRemovalDate { get; set; }

        public Optional<NullableDateRangeFilter> LastRemovalDateFilter { get; set; }

        public Optional<NullableDateRangeFilter> LastServicedAtFilter { get; set; }

        public Optional<IList<int>> MainSupplierActorIds { get; set; }

        public Optional<string> MainSupplierIdentifierPattern { get; set; }

        public Optional<DateTimeOffset> ModifiedAfter { get; set; }

        /// <summary>
        /// Offset is required like Count and is likewise unchecked here, so this type does not
        /// reject a negative value.
        /// </summary>
        public required int Offset { get; set; }

        public Optional<ProductInstancePageEntryProperties> PageEntryPropertiesToLoad { get; set; }

        public Optional<string> PostalCodePattern { get; set; }

        public Optional<string> PostalDistrictPattern { get; set; }

        public Optional<IList<string>> ProductCategoryIdentifiersToExclude { get; set; }

        public Optional<IList<int>> ProductCategoryIds { get; set; }

        public Optional<IList<int>> ProductIds { get; set; }

        public Optional<IList<int>> ProductInstanceIds { get; set; }

        public Optional<IList<int>> ProductVariantIds { get; set; }

        public Optional<ProductInstancePageProperties> PropertiesToLoad { get; set; }

        public Optional<Range<decimal?>> PurchasePriceRange { get; set; }

        public Optional<string> RegistrationNumberPattern { get; set; }

        public Optional<ProductInstanceRelatedSalesOrderFilter> RelatedSalesOrderFilter { get; set; }

        public Optional<Range<decimal?>> ReservedCountTotal { get; set; }

        public Optional<Range<decimal?>> SalesPriceRange { get; set; }

        public Optional<string> SearchPattern { get; set; }

        public Optional<SelectedIds> SelectedIds { get; set; }

        public Optional<string> SerialNumberPattern { get; set; }

        /// <summary>
        /// SerialNumbers is the only list filter typed as List&lt;string&gt; rather than IList, so
        /// it accepts only a List or a subclass of it and not an array.
        /// </summary>
        public Optional<List<string>> SerialNumbers { get; set; }

        public Optional<IList<string>> SerialNumbersToExclude { get; set; }

        public Optional<NullableDateRangeFilter> ServiceInitiationDateFilter { get; set; }

        public Optional<Range<DateTimeOffset?>> ServiceInitiationDateRange { get; set; }

        public Optional<Range<DateTimeOffset?>> SoldDateRange { get; set; }

        /// <summary>
        /// SortInfo is neither Optional nor required. It starts as the empty list the constructor
        /// assigns, and an initializer may replace it, including with null.
        /// </summary>
        public IList<ProductInstanceSortInfo> SortInfo { get; set; }

        public Optional<ProductInstanceStockAvailabilityFilter> StockAvailabilityFilter { get; set; }

        public Optional<Range<decimal?>> StockCountTotal { get; set; }

        public Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }

        public Optional<bool> UseAdditionalDisplayNameSearch { get; set; }

        public Optional<NullableEntityIdFilter> UsedByActor { get; set; }

        public GetProductInstancePageRequest()
        {
            // A request built with only Count and Offset already has a non-null, empty SortInfo.
            // Assignments in an object initializer run after this line and override it.
            SortInfo = new List<ProductInstanceSortInfo>();
        }
    }
}
