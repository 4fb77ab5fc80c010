/*
 * Holds report, tag and menu system names for purchase orders.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class PurchaseOrderReportConstants
{
    public const string InventoryTopReportMenu = "Inventory.Stock";
    public const string PurchaseBackOrdersListReportSystemName = "Financial.PurchaseBackOrdersList";
    /// <summary>
    /// Uses the same string as PurchaseOrdersTagSystemName below, so a report name and a tag name
    /// share one value.
    /// </summary>
    public const string PurchaseOrdersListReportSystemName = "Financial.PurchaseOrders";
    public const string PurchaseOrdersTagSystemName = "Financial.PurchaseOrders";
    public const string PurchaseOrderTagSystemName = "Financial.PurchaseOrder";
}
