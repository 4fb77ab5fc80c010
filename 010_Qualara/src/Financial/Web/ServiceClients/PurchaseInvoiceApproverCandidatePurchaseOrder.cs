/*
 * Pairs a purchase order's integer id with its text identifier, which may be null.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseInvoiceApproverCandidatePurchaseOrder {
   public int PurchaseOrderId { get; set; }
   public string? PurchaseOrderIdentifier { get; set; }
}
