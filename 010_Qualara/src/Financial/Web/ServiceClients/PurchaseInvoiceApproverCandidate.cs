/*
 * Links one user id to a read-only list of purchase orders; the list is not initialized here, so
 * it is null until set.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Collections.Generic;

public class PurchaseInvoiceApproverCandidate {
   public IReadOnlyList<PurchaseInvoiceApproverCandidatePurchaseOrder> PurchaseOrders { get; set; }
   public int UserId { get; set; }
}
