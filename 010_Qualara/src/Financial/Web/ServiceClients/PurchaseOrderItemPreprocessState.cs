/*
 * Has the same quantity fields as the delivery and invoice preprocess states, but no list of
 * matched items; DoesMatchRemaining is stored, not computed from Remaining.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseOrderItemPreprocessState {
   public bool DoesMatchRemaining { get; set; }
   public decimal InitialQuantity { get; set; }
   public string ItemDisplayValue { get; set; }
   public decimal ProcessedQuantity { get; set; }
   public string PurchaseEntityIdentifier { get; set; }
   public PurchaseOrderItem PurchaseOrderItem { get; set; }
   public decimal QuantityToProcess { get; set; }
   public decimal Remaining { get; set; }
}
