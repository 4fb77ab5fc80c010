/*
 * A field-only stock record that pairs a resolved Product with its ExternalProductStock source,
 * with a required cost and an offset-aware date.
 */
using System;

using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.StockDraftEntriesImportAction;

public class ProductStockExt
{
    public decimal CostPrice;
    public int Id;
    public string Location;
    public Product Product;
    public decimal SalesPrice;
    public string SerialNumber;
    public ExternalProductStock Source;
    public DateTimeOffset StockDate;
}
