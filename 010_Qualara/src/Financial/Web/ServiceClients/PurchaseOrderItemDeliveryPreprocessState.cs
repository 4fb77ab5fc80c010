/*
 * Working state that matches one order line to delivery items, holding initial, processed,
 * to-process and remaining quantities, a display value and an entity identifier.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseOrderItemDeliveryPreprocessState {
   /// <summary>
   /// Stored as given; nothing here computes it from Remaining.
   /// </summary>
   public bool DoesMatchRemaining { get; set; }
   public decimal InitialQuantity { get; set; }
   public string ItemDisplayValue { get; set; }
   public decimal ProcessedQuantity { get; set; }
   public List<PurchaseDeliveryItem> PurchaseDeliveryItems { get; set; }
   public string PurchaseEntityIdentifier { get; set; }
   public PurchaseOrderItem PurchaseOrderItem { get; set; }
   public decimal QuantityToProcess { get; set; }
   public decimal Remaining { get; set; }

   /// <summary>
   /// Starts the delivery item list empty; the other references stay null.
   /// </summary>
   public PurchaseOrderItemDeliveryPreprocessState(){
      PurchaseDeliveryItems = new List<PurchaseDeliveryItem>();
   }
}
