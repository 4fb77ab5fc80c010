/*
 * Stock entry for one product number. It holds the stock status, read by StockStatusConverter, and
 * optional expected-availability and last-update dates, both read by DateTimeConverter.
 */
using Newtonsoft.Json;
using Qualara.EBikeConnectClient.Converters;

namespace Qualara.EBikeConnectClient.Inventory.Models;

public class StockItem
{
    public required string ProductNumber { get; set; }

    [JsonConverter(typeof(StockStatusConverter))]
    public StockStatus Stock { get; set; }

    [JsonConverter(typeof(DateTimeConverter))]
    public DateTime? ExpectedAvailabilityDate { get; set; }
    public string? ExpectedAvailabilityAccuracy { get; set; }

    [JsonConverter(typeof(DateTimeConverter))]
    public DateTime? LastUpdated { get; set; }
}
