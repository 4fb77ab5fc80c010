/*
 * Payload of an availability reply: the stock entries, read from the key stock, plus the rate
 * information.
 */
using Newtonsoft.Json;
using Qualara.EBikeConnectClient.Inventory.Models;

namespace Qualara.EBikeConnectClient.Inventory.Api;

public class ProductAvailabilityResult
{
    [JsonProperty("stock")]
    public required IList<StockItem> StockInfos { get; set; }

    public required Rates Rates { get; set; }
}
