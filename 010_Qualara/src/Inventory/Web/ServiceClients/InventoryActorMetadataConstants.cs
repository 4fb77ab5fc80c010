/*
 * Both constants hold the value SupplierLayout, even though one member names a group and the other
 * a layout.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventoryActorMetadataConstants
{
    public const string SupplierLayoutGroupSystemName = "SupplierLayout";
    public const string SupplierLayoutSystemName = "SupplierLayout";
}
