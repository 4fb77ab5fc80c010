/*
 * Summarizes requisitions: the last one and the last failed one, both nullable, and a count of
 * pending ones.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseInvoiceStockAdjustmentRequisitionsSummary {
   public PurchaseInvoiceStockAdjustmentRequisition? LastFailedRequisition { get; set; }
   public PurchaseInvoiceStockAdjustmentRequisition? LastRequisition { get; set; }
   public int PendingRequisitionsCount { get; set; }
}
