/*
 * Paged invoice attachment query that implements IRequest and IGetEntryPageRequestBase. Count and
 * Offset are required, the filters are Optional, and SortInfo starts as an empty list.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceAttachmentPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public required int Count { get; set; }
        public Optional<string> FileNamePattern { get; set; }
        public bool? IncludeOverallEntryCount { get; set; }
        /// <summary>
        /// Optional bool that sits beside the invoice id filter.
        /// </summary>
        public Optional<bool> IncludeSalesOrderAttachments { get; set; }
        /// <summary>
        /// Typed as a concrete List, while other requests in this group use IList.
        /// </summary>
        public Optional<List<int>> InvoiceIds { get; set; }
        public required int Offset { get; set; }
        public IList<InvoiceAttachmentSortInfo> SortInfo { get; set; }
        public Optional<string> TitlePattern { get; set; }

        public GetInvoiceAttachmentPageRequest()
        {
            // Keeps SortInfo non-null so that sort entries can be appended right away.
            SortInfo = new List<InvoiceAttachmentSortInfo>();
        }
    }
}
