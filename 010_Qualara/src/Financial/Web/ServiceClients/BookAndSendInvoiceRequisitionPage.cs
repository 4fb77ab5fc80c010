/*
 * One page of book-and-send requisitions. Entries starts as an empty list in the constructor, and
 * OverallEntryCount may be null.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class BookAndSendInvoiceRequisitionPage : IPageResult<BookAndSendInvoiceRequisition>
{
    public BookAndSendInvoiceRequisitionPage()
    {
        Entries = new List<BookAndSendInvoiceRequisition>();
    }

    public IList<BookAndSendInvoiceRequisition> Entries { get; set; }
    public int? OverallEntryCount { get; set; }
}
