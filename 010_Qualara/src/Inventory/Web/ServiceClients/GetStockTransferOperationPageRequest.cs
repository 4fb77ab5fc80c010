using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns a subset of stock transfer operations, where all returned operations comply with the request's filter conditions.
    /// If no filter conditions are set, the subset is not filtered.
    /// </summary>
    public class GetStockTransferOperationPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// The maximum number of stock transfer draft entries to be returned.
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        ///     Restricts the result to entries where the destination organizational units is in input
        /// </summary>
        public Optional<System.Collections.Generic.IList<int>> DestinationOrganizationalUnitIds { get; set; }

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
        /// The offset of the page. Must be non-negative; offset 0 is the first stock transfer draft entry.
        /// </summary>
        public required int Offset { get; set; }

        /// <summary>
        /// Sorting information to be applied. When more than one item is provided, all sort information will be used for sorting
        /// in the order the items show up in the collection.
        /// </summary>
        public System.Collections.Generic.IList<StockTransferOperationSortInfo> SortInfo { get; set; }

        /// <summary>
        /// Restricts the result to entries with a product location in any of the specified source organizational units.
        /// </summary>
        public Optional<System.Collections.Generic.IList<int>> SourceOrganizationalUnitIds { get; set; }

        /// <summary>
        /// Restricts the result to entries with a product location of one of the specified stock dates.
        /// </summary>
        public Optional<Qualara.Core.Contract.Api.Range<System.DateTimeOffset?>> StockDate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetStockTransferOperationPageRequest"/> class.
        /// </summary>
        public GetStockTransferOperationPageRequest()
        {
            // Starts empty so SortInfo is never null; items apply in order, the first being the
            // primary sort key and later ones tie-breakers.
            SortInfo = [];
        }
    }
}
