/*
 * DefaultOrganizationUnitId and GlobalPermissionContainerId are both 1, next to a dotted container
 * type name.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventorySecuityConstaints
{
    public const int DefaultOrganizationUnitId = 1;
    public const int GlobalPermissionContainerId = 1;
    public const string GlobalPermissionContainerTypeSystemName = "inventory.global.permissions.container";
}
