/*
 * Lists the states of a stock adjustment requisition: pending, processed, error or postponed.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseInvoiceStockAdjustmentRequisitionState
{
    Pending = 1,
    Processed = 2,
    Error = 3,
    Postponed = 4,
}
