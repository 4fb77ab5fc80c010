/*
 * Holds one page of invoice items as an IPageResult; the constructor starts Entries empty, and
 * OverallEntryCount may be null.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;

public class PurchaseInvoiceItemPageResult : IPageResult<PurchaseInvoiceItem> {
   public IList<PurchaseInvoiceItem> Entries { get; set; }
   public int? OverallEntryCount { get; set; }

   public PurchaseInvoiceItemPageResult(){
      Entries = new List<PurchaseInvoiceItem>();
   }
}
