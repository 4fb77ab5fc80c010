using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Paged, sortable product-location query with text patterns and id filters.
    /// </summary>
    public class GetProductLocationPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// Page size; paired with Offset, e.g. Offset 0 and Count 25 ask for the first 25
        /// locations.
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        /// If the StockItemAvailableIn filter is set, the result will only contain product locations which are also present on the selected stock.
        /// </summary>
        public Optional<int> CurrentOrganizationalUnitId { get; set; }

        public Optional<string> DisplayNamePattern { get; set; }

        /// <summary>
        /// Ids left out of the result, next to Ids, which restricts it to the given ones.
        /// </summary>
        public Optional<IList<int>> ExcludedIds { get; set; }

        /// <inheritdoc cref="ProductLocationFilter.Ids"/>
        public Optional<IList<int>> Ids { get; set; }

        /// <summary>
        /// Left null, no overall count comes back with the page.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<string> NotePattern { get; set; }

        /// <summary>
        /// Entries skipped before the page begins.
        /// </summary>
        public required int Offset { get; set; }

        /// <inheritdoc cref="ProductLocationFilter.OrganizationalUnitIds"/>
        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public Optional<IList<ProductLocationPriorityKind>> PriorityKinds { get; set; }

        public Optional<string> SearchPattern { get; set; }

        /// <summary>
        /// Defines sort direction and sorting by field 
        /// </summary>
        public IList<ProductLocationSortInfo> SortInfo { get; set; }

        /// <summary>
        /// If set, the result will only contain product locations which are also present on the selected stock (including product instances).
        /// </summary>
        public Optional<StockItem> StockItemAvailableIn { get; set; }

        /// <summary>
        /// Starts SortInfo empty so it is never null on a new request.
        /// </summary>
        public GetProductLocationPageRequest()
        {
            SortInfo = new List<ProductLocationSortInfo>();
        }
    }
}
