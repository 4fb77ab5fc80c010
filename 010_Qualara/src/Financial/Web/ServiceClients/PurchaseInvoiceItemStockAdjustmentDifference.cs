/*
 * Pairs an invoice item with an actual cost price and an amount.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseInvoiceItemStockAdjustmentDifference{
   public decimal ActualCostPrice { get; set; }
   public decimal Amount { get; set; }
   public PurchaseInvoiceItem PurchaseItem { get; set; }
}
