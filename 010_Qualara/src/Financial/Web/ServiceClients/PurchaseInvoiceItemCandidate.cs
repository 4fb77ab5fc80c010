/*
 * Wraps an invoice item together with its invoice identifier, the supplier's id and name, and a
 * flag saying whether booking can handle a claim.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseInvoiceItemCandidate {
   public bool CanBookingHandleClaim { get; set; }
   public string PurchaseInvoiceIdentifier { get; set; }
   public PurchaseInvoiceItem PurchaseInvoiceItem { get; set; }
   public int PurchaseInvoiceSupplierActorId { get; set; }
   public string PurchaseInvoiceSupplierName { get; set; }
}
