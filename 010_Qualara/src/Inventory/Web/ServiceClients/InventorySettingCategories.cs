/*
 * Setting category keys whose values equal their member names, with no module prefix.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class InventorySettingCategories
{
    public const string InventoryRoot = "InventoryRoot";
    public const string Product = "Product";
    public const string WorkflowSettings = "WorkflowSettings";
}
