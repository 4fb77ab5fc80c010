/*
 * Groups a destination product page entry, its variant and the resolved source identifier.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.ProductsImportAction;

public class DestinationProductExtendend
{
    public ProductPageEntry ProductPageEntry;
    public ProductVariant ProductVariant;
    public string ResolvedSourceIdentifier;

    public DestinationProductExtendend()
    {
    }
}
