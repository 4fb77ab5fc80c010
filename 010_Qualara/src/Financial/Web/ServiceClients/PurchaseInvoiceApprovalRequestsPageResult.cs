/*
 * Holds one page of approval requests as an IPageResult: the entry list, plus an overall count
 * that may be null.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Response.Result;

public class PurchaseInvoiceApprovalRequestsPageResult : IPageResult<PurchaseInvoiceApprovalRequest> {
   public IList<PurchaseInvoiceApprovalRequest> Entries { get; set; }
   public int? OverallEntryCount { get; set; }

   /// <summary>
   /// Starts Entries as an empty list, so a new page never has a null collection.
   /// </summary>
   public PurchaseInvoiceApprovalRequestsPageResult(){
      Entries = new List<PurchaseInvoiceApprovalRequest>();
   }
}
