/*
 * Reports an order's id, its text identifier and its state.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseOrderStateInfo {
   public string Identifier { get; set; }
   public int OrderId { get; set; }
   public PurchaseOrderState State { get; set; }
}
