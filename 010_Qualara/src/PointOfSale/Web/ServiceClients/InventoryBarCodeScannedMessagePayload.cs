/*
 * Push message payload that pairs scanned inventory barcode data with a quantity, an optional
 * sales price and a sales price type descriptor.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class InventoryBarCodeScannedMessagePayload : IPushMessagePayload
{
    public InventoryBarCodeData Data { get; set; }

    public decimal Quantity { get; set; }

    public decimal? SalesPrice { get; set; }

    public EntityDescriptor SalesPriceType { get; set; }
}
