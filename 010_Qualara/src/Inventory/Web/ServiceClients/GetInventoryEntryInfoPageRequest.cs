/*
 * Carries the filter, paging and sort inputs for a page query over inventory entries, and
 * implements both IRequest and IGetEntryPageRequestBase. Only Count and Offset are required
 * members, so an object initializer must set both. Every other criterion is wrapped in Optional,
 * is a nullable bool, or is the sort list. The constructor seeds SortInfo with an empty list so
 * callers can add sort entries straight away. Range criteria come in two shapes: Range-typed
 * properties such as CostPrice, and separate From/To pairs such as CountFrom and CountTo.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryEntryInfoPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<string> AlternativeAppendixNumberPattern { get; set; }

        public Optional<int> AppendixId { get; set; }

        public Optional<Range<int?>> AppendixNumber { get; set; }

        public Optional<IList<InventoryExternalReference>> AppendixSourceReferences { get; set; }

        public Optional<string> AppendixSourceType { get; set; }

        public Optional<NullableDateRangeFilter> BookedAt { get; set; }

        public Optional<int> BookedBy { get; set; }

        public Optional<Range<int?>> BookingOperationId { get; set; }

        public Optional<Range<decimal?>> CostAmount { get; set; }

        public Optional<Range<decimal?>> CostPrice { get; set; }

        /// <summary>
        /// Required, so it must be assigned at construction; together with Offset it selects which
        /// slice of entries is returned.
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        /// The count bounds are two separate Optional decimals rather than one Range like
        /// CostAmount, so each end is set through its own property.
        /// </summary>
        public Optional<decimal> CountFrom { get; set; }

        public Optional<decimal> CountTo { get; set; }

        public Optional<System.DateTimeOffset> CreatedAtFrom { get; set; }

        public Optional<System.DateTimeOffset> CreatedAtTo { get; set; }

        public Optional<int> CreatedBy { get; set; }

        public Optional<IList<int>> CustomerActorIds { get; set; }

        public Optional<string> DescriptionPattern { get; set; }

        public Optional<Range<decimal?>> DiscountAmount { get; set; }

        public Optional<IList<int>> DraftIds { get; set; }

        /// <summary>
        /// Takes a Range of nullable DateTimeOffset, while FinancialDate below takes a
        /// NullableDateRangeFilter, so the two date criteria need different filter types.
        /// </summary>
        public Optional<Range<System.DateTimeOffset?>> EffectiveFinancialDate { get; set; }

        public Optional<NullableDateRangeFilter> FinancialDate { get; set; }

        /// <summary>
        /// A plain nullable bool, not Optional, so leaving it unset yields null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<int> InstanceId { get; set; }

        /// <summary>
        /// Typed as a concrete List, unlike most collection criteria here, which take IList, so an
        /// array cannot be assigned to it directly.
        /// </summary>
        public Optional<List<InventoryEntryKind>> InventoryEntryKinds { get; set; }

        public Optional<BoolFilterOptions> IsAccountingGenerated { get; set; }

        public Optional<BoolFilterOptions> IsReservationOptions { get; set; }

        public Optional<IList<int>> MainSupplierActorIds { get; set; }

        public Optional<string> MainSupplierIdentifierPattern { get; set; }

        public Optional<int> NonStockAppendixId { get; set; }

        public Optional<List<NonStockEntryKind>> NonStockEntryKinds { get; set; }

        public required int Offset { get; set; }

        public Optional<IList<int>> OperatorIds { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public Optional<IList<int>> OriginalOperatorIds { get; set; }

        public Optional<IList<int>> ProductCategoryIds { get; set; }

        public Optional<int> ProductId { get; set; }

        public Optional<IList<int>> ProductLocationIds { get; set; }

        public Optional<InventoryEntryInfoProperties> PropertiesToLoad { get; set; }

        public Optional<decimal> ReservedCountFrom { get; set; }

        public Optional<decimal> ReservedCountTo { get; set; }

        public Optional<Range<decimal?>> SalesAmount { get; set; }

        public Optional<Range<decimal?>> SalesAmountBeforeDiscount { get; set; }

        public Optional<SerialNumberFilter> SerialNumberFilter { get; set; }

        public Optional<string> SerialNumberPattern { get; set; }

        /// <summary>
        /// Neither Optional nor required: the constructor assigns an empty list, so it is non-null
        /// unless a caller assigns null.
        /// </summary>
        public IList<InventoryEntryInfoSortInfo> SortInfo { get; set; }

        public Optional<string> SourceIdentifierPattern { get; set; }

        public Optional<IList<int>> SourceOrganizationalUnitIds { get; set; }

        public Optional<NullableStringValuesFilter> SourceTypesFilter { get; set; }

        public Optional<System.DateTimeOffset> StockDateFrom { get; set; }

        public Optional<System.DateTimeOffset> StockDateTo { get; set; }

        public Optional<int> StockEntryIdFrom { get; set; }

        public Optional<IList<int>> SupplierActorIds { get; set; }

        public Optional<System.DateTimeOffset> UpdatedAtFrom { get; set; }

        public Optional<System.DateTimeOffset> UpdatedAtTo { get; set; }

        public Optional<int> VariantId { get; set; }

        public GetInventoryEntryInfoPageRequest()
        {
            this.SortInfo = new List<InventoryEntryInfoSortInfo>();
        }
    }
}
