/*
 * Defines the number series kinds Draft (1) and Appendix (2), and a class of tag system name
 * strings, each prefixed "Inventory.".
 */
namespace Qualara.Inventory.Web.ServiceClients;

public enum InventoryNumberSeriesKind
{
    Draft = 1,
    Appendix = 2
}

public static class InventoryReportTagNames
{
    /// <summary>
    /// This constant and InventoryCommunicationWorkflowTypesRootSystemName hold the same string, so
    /// both refer to one tag name.
    /// </summary>
    public const string CommunicationWorkflowTypesRootTagSystemName = "Inventory.CommunicationWorkflowTypesRoot";
    public const string InventoryCommunicationWorkflowTagSystemName = "Inventory.CommunicationWorkflow";
    public const string InventoryCommunicationWorkflowTypesRootSystemName = "Inventory.CommunicationWorkflowTypesRoot";
    public const string InventoryLabelDraftTagSystemName = "Inventory.LabelDraft";
    public const string InventorySalesSystemName = "Inventory.Sales";
    public const string InventoryStockDraftTagSystemName = "Inventory.StockDraft";
    public const string InventoryStockSystemName = "Inventory.Stock";
    public const string ProductEditReportsTagSystemName = "Inventory.ProductEditReports";
    public const string ProductInstanceEditReportsTagSystemName = "Inventory.ProductInstanceEditReports";
    /// <summary>
    /// Holds the same value as ProductInstanceEditReportsTagSystemName, so the plural member name
    /// yields the singular string.
    /// </summary>
    public const string ProductInstancesEditReportsTagSystemName = "Inventory.ProductInstanceEditReports";
    public const string ProductInstancesReportsTagSystemName = "Inventory.ProductInstancesReports";
    public const string ProductsReportsTagSystemName = "Inventory.ProductsReports";
    public const string ReportsTagSystemName = "Inventory.Reports";
    public const string StockReportsTagSystemName = "Inventory.StockReports";
}
