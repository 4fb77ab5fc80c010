/*
 * Extends the base OLE DB import options with settings for product-instance imports: an identifier
 * prefix, an instance template, a stock draft, switches for creating catalog values and updating
 * state, and per-attribute update permissions.
 */
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.ProductInstancesImportAction;

public class ProductInstanceImportOptions : BaseOleDbImportOptions
{
    public string? IdentifierPrefix;
    public string? InstanceTemplate;
    public bool AllowCreateCatalogValues;
    public bool AllowUpdateState;
    public Dictionary<ProductAttribute, bool> ProductAttributeAllowUpdate = new Dictionary<ProductAttribute, bool>();
    public string? StockDraft;
}
