/*
 * Pairs an order line with the delivery items matched to it.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseOrderItemMatch {
   public IList<PurchaseDeliveryItem> DeliveryItems { get; set; }
   public PurchaseOrderItem OrderItem { get; set; }

   /// <summary>
   /// The list starts empty, so a line with no matches has an empty list.
   /// </summary>
   public PurchaseOrderItemMatch(){
      DeliveryItems = new List<PurchaseDeliveryItem>();
   }
}
