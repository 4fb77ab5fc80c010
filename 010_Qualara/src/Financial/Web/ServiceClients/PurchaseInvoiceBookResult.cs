/*
 * Outcome of booking one invoice: a success flag, a result code, error text and an optional stock
 * booking requisition id.
 */
namespace Qualara.Financial.Web.ServiceClients;


public class PurchaseInvoiceBookResult {
   public string ErrorMessage { get; set; }
   public bool IsSuccess { get; set; }
   public PurchaseInvoiceBookResultCode ResultCode { get; set; }
   public int? StockBookingRequisitionId { get; set; }
}
