/*
 * One page of outgoing expense attachments; the constructor starts Entries empty, and
 * OverallEntryCount is nullable, so a page may come without a total.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OutgoingExpenseAttachmentPagedResult 
    : IPageResult<OutgoingExpenseAttachment>
{ 
    public IList<OutgoingExpenseAttachment> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    public OutgoingExpenseAttachmentPagedResult()
    {
        Entries = new List<OutgoingExpenseAttachment>();
    }
}
