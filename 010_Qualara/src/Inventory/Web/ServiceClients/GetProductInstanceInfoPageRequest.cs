using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// A narrower filter set than the ids page, returning full instance infos; unset Optional
    /// members add no restriction.
    /// </summary>
    public class GetProductInstanceInfoPageRequest: IRequest, IGetEntryPageRequestBase
    {
        public Optional<IList<InventoryAttributeValueFilter>> AttributeValueFilters { get; set; }
        /// <summary>
        /// Price ranges are nullable decimal ranges, so one bound may stay open.
        /// </summary>
        public Optional<Range<decimal?>> CostPriceRange { get; set; }

        /// <summary>
        /// Specifies the maximal number of returned product instructions. Useful if a client needs to load a lot of items (such as 1000 e.g.). In this case, client has to call the method several times (with incremented offset).
        /// </summary>
        public required int Count { get; set; }
        public Optional<IList<int>> CurrentOwnerActorIds { get; set; }
        public Optional<string> ExactMatchPattern { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        /// <summary>
        /// Several states can be listed together.
        /// </summary>
        public Optional<IList<ProductInstanceIsSoldState>> IsSoldStates { get; set; }
        public Optional<IList<ProductInstanceIsUsedState>> IsUsedStates { get; set; }
        public Optional<DateTimeOffset> ModifiedAfter { get; set; }

        /// <summary>
        /// Specifies the progress of the load operation. If client needs to read several pages in sequence, it should uses overallEntriesCount field of the last received page.
        /// </summary>
        public required int Offset { get; set; }
        public Optional<IList<int>> ProductCategoryIds { get; set; }
        public Optional<IList<int>> ProductIds { get; set; }
        public Optional<IList<int>> ProductVariantIds { get; set; }
        public Optional<Range<decimal?>> PurchasePriceRange { get; set; }
        public Optional<Range<decimal?>> SalesPriceRange { get; set; }
        public Optional<string> SearchPattern { get; set; }
        /// <summary>
        /// Sold date can be given as a filter, as a range, or as both.
        /// </summary>
        public Optional<NullableDateRangeFilter> SoldDateFilter { get; set; }
        public Optional<Range<DateTimeOffset?>> SoldDateRange { get; set; }
        public Optional<ProductInstanceStockAvailabilityFilter> StockAvailabilityFilter { get; set; }
        public Optional<bool> UseAdditionalDisplayNameSearch { get; set; }
    }
}
