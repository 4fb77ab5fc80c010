/*
 * Holds one page of invoice attachments as an IPageResult; Entries starts empty, and
 * OverallEntryCount may be null.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;

public class PurchaseInvoicesAttachmentPagedResult : IPageResult<PurchaseInvoiceAttachment> {
   public IList<PurchaseInvoiceAttachment> Entries { get; set; }
   public int? OverallEntryCount { get; set; }

   public PurchaseInvoicesAttachmentPagedResult(){
      Entries = new List<PurchaseInvoiceAttachment>();
   }
}
