/*
 * Two permission category keys: one global, and one for organizational units, both dotted
 * lowercase.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventoryPermissionCategories
{
    public const string PermissionTypeCategoryInventoryGlobal = "inventory.global";
    public const string PermissionTypeCategoryInventoryOrganizationalUnits = "inventory.organizational.units";
}
