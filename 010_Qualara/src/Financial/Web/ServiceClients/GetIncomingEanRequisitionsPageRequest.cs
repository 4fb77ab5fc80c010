/*
 * Paged query over incoming EAN requisitions that implements IRequest and
 * IGetEntryPageRequestBase. Count and Offset are required, the filters are Optional, and SortInfo
 * is a list that the constructor initializes to empty.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetIncomingEanRequisitionsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }

        /// <summary>
        /// A range of nullable DateTimeOffset values, so either end can be left without a value.
        /// </summary>
        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

        /// <summary>
        /// A plain Optional bool, not the BoolFilterOptions type used by the invoice EAN page
        /// request.
        /// </summary>
        public Optional<bool> HasError { get; set; }

        /// <summary>
        /// Nullable bool: true, false or null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<bool> IsProcessed { get; set; }

        public required int Offset { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public Optional<string> SearchPattern { get; set; }

        public IList<IncomingEanRequisitionSortInfo> SortInfo { get; set; }

        public GetIncomingEanRequisitionsPageRequest()
        {
            // Keeps SortInfo non-null after construction, so callers can add sort entries
            // directly.
            SortInfo = new List<IncomingEanRequisitionSortInfo>();
        }
    }
}
