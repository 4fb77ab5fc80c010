/*
 * Pairs a purchase order id with its text identifier, which may be null.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseOrderDescriptor {
   public int Id { get; set; }
   public string? Identifier { get; set; }
}
