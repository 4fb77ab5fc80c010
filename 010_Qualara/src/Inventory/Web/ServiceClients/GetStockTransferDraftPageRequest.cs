using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns a subset of stock transfer drafts, where all returned drafts comply with the request's filter conditions.
    /// If no filter conditions are set, the subset is not filtered.
    /// </summary>
    public class GetStockTransferDraftPageRequest : IRequest, IGetEntryPageRequestBase
    {
        /// <summary>
        /// The maximum number of stock transfer drafts to be returned.
        /// </summary>
        public required int Count { get; set; }

        /// <summary>
        /// Whether to return the overall entry count.
        /// The overall entry count represents the number of stock transfer drafts which comply with the request's filter conditions, i.e.,
        /// the count of stock transfer drafts the page request would return if Count were unlimited.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        /// <summary>
        /// Whether to a return a deleted or not deleted subset.
        /// </summary>
        public Optional<Qualara.Core.Contract.Api.BoolFilterOptions> IsDeletedOptions { get; set; }

        /// <summary>
        /// The offset of the page, where offset 0 is the first stock transfer draft ordered by creation date in descending order.
        /// </summary>
        public required int Offset { get; set; }
    }
}
