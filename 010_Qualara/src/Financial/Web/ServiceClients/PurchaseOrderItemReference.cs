/*
 * Optional link to an order and one of its lines; every part is nullable.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseOrderItemReference {
   public int? PurchaseOrderId { get; set; }
   public string? PurchaseOrderIdentifier { get; set; }
   public int? PurchaseOrderItemId { get; set; }
}
