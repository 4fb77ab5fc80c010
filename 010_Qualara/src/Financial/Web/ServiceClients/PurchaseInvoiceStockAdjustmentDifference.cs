/*
 * Collects stock adjustment differences for each item; because the list starts empty, a result
 * with no items is an empty list rather than null.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseInvoiceStockAdjustmentDifference {
   public IList<PurchaseInvoiceItemStockAdjustmentDifference> ItemsDifference { get; set; }

   public PurchaseInvoiceStockAdjustmentDifference(){
      ItemsDifference = new List<PurchaseInvoiceItemStockAdjustmentDifference>();
   }
}
