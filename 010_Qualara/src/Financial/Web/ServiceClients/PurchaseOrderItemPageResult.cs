/*
 * Holds one page of order lines as an IPageResult; Entries starts empty, and OverallEntryCount may
 * be null.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;

public class PurchaseOrderItemPageResult : IPageResult<PurchaseOrderItem> {
   public IList<PurchaseOrderItem> Entries { get; set; }
   public int? OverallEntryCount { get; set; }

   public PurchaseOrderItemPageResult(){
      Entries = new List<PurchaseOrderItem>();
   }
}
