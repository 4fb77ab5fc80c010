using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns a subset of sync sales prices appendices, where all appendices comply with the sync sales prices appendix page request filter conditions.
    /// If no filter conditions are set, the subset is not filtered.
    /// </summary>
    public class GetSyncSalesPricesRequisitionPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// The maximum number of sync sales prices requisitions to be returned.
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        /// Restricts the result to specific range of PriceReport.CreatedAt
        /// </summary>
        public Optional<Qualara.Core.Contract.Api.Range<System.DateTimeOffset?>> CreatedAt { get; set; }

        /// <summary>
        /// Whether to return the overall entry count.
        /// The overall entry count represents the number of appendices which comply with the sync sales prices appendix request's filter conditions, i.e.,
        /// the count of appendices the page request would return if Count were unlimited.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        /// <summary>
        /// The offset of the page. Must be non-negative; offset 0 is the first sync sales prices requisitionn.
        /// </summary>
        public required int Offset { get; set; }

        /// <summary>
        /// Restricts the result to entries with a reason that is part of the specified list.
        /// </summary>
        public Optional<System.Collections.Generic.IList<SyncSalesPricesReason>> Reasons { get; set; }

        /// <summary>
        /// Sorting information to be applied. When more than one item is provided, all sort information will be used for sorting
        /// in the order the items show up in the collection.
        /// </summary>
        public System.Collections.Generic.IList<SyncSalesPricesRequisitionSortInfo> SortInfo { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetSyncSalesPricesRequisitionPageRequest"/> class.
        /// </summary>
        public GetSyncSalesPricesRequisitionPageRequest()
        {
            // Starts empty so SortInfo is never null; sort items apply in list order. The
            // CreatedAt and Reasons filters are Optional and are ignored when unset.
            SortInfo = [];
        }
    }
}
