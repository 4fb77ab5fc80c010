/*
 * A key made of organizational unit id, product id and optional variant id.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class PurchaseOrderMatchKey {
   public int OrganizationalUnitId { get; set; }
   public int ProductId { get; set; }
   public int? VariantId { get; set; }
}
