/*
 * Product is 1 and ProductInstance is 2, both explicit; a default 0 names no owner.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InventoryAttachmentOwnerKind
{
    Product = 1,
    ProductInstance = 2
}
