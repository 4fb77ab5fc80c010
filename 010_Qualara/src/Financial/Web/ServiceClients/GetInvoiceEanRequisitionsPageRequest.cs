/*
 * Paged query over invoice EAN requisitions that implements IRequest and IGetEntryPageRequestBase.
 * Count and Offset are required. Every other filter is wrapped in Optional, and SortInfo is
 * initialized to an empty list. Creation time is filtered through two separate bounds instead of
 * one Range value.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceEanRequisitionsPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }

        public Optional<int> CreatedBy { get; set; }

        /// <summary>
        /// Lower creation-time bound; CreatedTo below is an independent Optional, so either bound
        /// can be set alone.
        /// </summary>
        public Optional<DateTimeOffset> CreatedFrom { get; set; }

        public Optional<DateTimeOffset> CreatedTo { get; set; }

        public Optional<int> CustomerId { get; set; }

        /// <summary>
        /// Uses BoolFilterOptions, while the incoming requisition page request filters HasError
        /// with a plain Optional bool.
        /// </summary>
        public Optional<BoolFilterOptions> HasError { get; set; }

        /// <summary>
        /// Nullable bool: true, false or null.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<IList<int>> InvoiceIds { get; set; }

        public Optional<BoolFilterOptions> IsProcessed { get; set; }

        public Optional<BoolFilterOptions> IsSent { get; set; }

        public required int Offset { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public Optional<string> SearchPattern { get; set; }

        public IList<InvoiceEanRequisitionSortInfo> SortInfo { get; set; }

        public GetInvoiceEanRequisitionsPageRequest()
        {
            // Keeps SortInfo non-null after construction.
            SortInfo = new List<InvoiceEanRequisitionSortInfo>();
        }
    }
}
