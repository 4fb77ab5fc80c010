/*
 * Page result that pairs a list of InvoiceEanRequisition entries with a nullable overall entry
 * count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetInvoiceEanRequisitionsPageResult : IPageResult<InvoiceEanRequisition>
    {
        public IList<InvoiceEanRequisition> Entries { get; set; }

        public int? OverallEntryCount { get; set; }

        public GetInvoiceEanRequisitionsPageResult()
        {
            // Entries starts empty, so a result with no matches still exposes a non-null list
            // unless a caller assigns null.
            Entries = new List<InvoiceEanRequisition>();
        }
    }
}
