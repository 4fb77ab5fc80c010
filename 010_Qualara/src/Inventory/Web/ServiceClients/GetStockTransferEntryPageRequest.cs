using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns a subset of stock transfer entries, where all returned entries comply with the request's filter conditions.
    /// If no filter conditions are set, the subset is not filtered.
    /// </summary>
    public class GetStockTransferEntryPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// The maximum number of stock transfer draft entries to be returned.
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        /// Restricts the result to entries with a product location in any of the specified destination organizational units.
        /// </summary>
        public Optional<System.Collections.Generic.IList<int>> DestinationOrganizationalUnitIds { get; set; }

        /// <summary>
        /// Restricts the result to entries with a product location that is one of the specified destination product locations.
        /// </summary>
        public Optional<System.Collections.Generic.IList<int>> DestinationProductLocationIds { get; set; }

        /// <summary>
        /// Restricts the result to entries that correspond to any of the specified drafts.
        /// </summary>
        public Optional<System.Collections.Generic.IList<int>> DraftIds { get; set; }

        /// <summary>
        /// Whether to return the overall entry count.
        /// The overall entry count represents the number of entries which comply with the request's filter conditions, i.e.,
        /// the count of entries the page request would return if Count were unlimited.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        /// <summary>
        /// Restricts the result to processed (i.e., booked) or unprocessed entries.
        /// </summary>
        public Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsProcessed { get; set; }

        /// <summary>
        /// The offset of the page. Must be non-negative; offset 0 is the first stock transfer draft entry.
        /// </summary>
        public required int Offset { get; set; }

        /// <summary>
        /// Restricts the result to entries with a processed at date/time that fulfills the specified interval filter.
        /// </summary>
        public Optional<Qualara.Core.Contract.Api.Range<System.DateTimeOffset?>> ProcessedAt { get; set; }

        /// <summary>
        /// Restricts the result to entries which belong to any of the specified product categories.
        /// </summary>
        public Optional<System.Collections.Generic.IList<int>> ProductCategoryIds { get; set; }

        /// <summary>
        /// Restricts the result to entries which entail the specified product.
        /// </summary>
        public Optional<int> ProductId { get; set; }

        /// <summary>
        /// Sorting information to be applied. When more than one item is provided, all sort information will be used for sorting
        /// in the order the items show up in the collection.
        /// </summary>
        public System.Collections.Generic.IList<StockTransferEntrySortInfo> SortInfo { get; set; }

        /// <summary>
        /// Restricts the result to entries with a product location in any of the specified source organizational units.
        /// </summary>
        public Optional<System.Collections.Generic.IList<int>> SourceOrganizationalUnitIds { get; set; }

        /// <summary>
        /// Restricts the result to entries with a product location that is one of the specified source product locations.
        /// </summary>
        public Optional<System.Collections.Generic.IList<int>> SourceProductLocationIds { get; set; }

        /// <summary>
        /// Restricts the result to entries with a product location of one of the specified stock dates.
        /// </summary>
        public Optional<Qualara.Core.Contract.Api.Range<System.DateTimeOffset?>> StockDate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStockTransferEntryPageRequest"/> class.
        /// </summary>
        public GetStockTransferEntryPageRequest()
        {
            // Starts empty rather than null, so callers can append sort items directly and an
            // unsorted request never carries a null list. Items apply in list order: the first is
            // the primary key, later ones only break ties.
            SortInfo = [];
        }
    }
}
