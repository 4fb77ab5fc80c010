/*
 * Wraps a required invoice together with nullable flags for attachments and payment readiness.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseInvoicePageEntry {
   public bool? HasAttachments { get; set; }
   public bool? IsReadyForPayment { get; set; }
   public required PurchaseInvoice PurchaseInvoice { get; set; }
}
