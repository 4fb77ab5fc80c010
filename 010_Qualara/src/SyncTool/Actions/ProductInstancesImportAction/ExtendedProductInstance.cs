/*
 * Pairs an inventory ProductInstance with the ExternalProductInstance it came from, together with
 * its stock count, a stock-entry flag and a serial number.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.ProductInstancesImportAction;

public class ExtendedProductInstance
{
    public ProductInstance ProductInstance;
    public  decimal StockCount { get; set; }
    public bool HasStockEntries { get; internal set; }
    public string? SerialNumber;
    public ExternalProductInstance Source;
}
