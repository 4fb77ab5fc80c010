/*
 * Stock state of a product: whether stock exists, plus an optional expected date, read through
 * DateTimeConverter, and its accuracy text.
 */
using Newtonsoft.Json;
using Qualara.EBikeConnectClient.Converters;

namespace Qualara.EBikeConnectClient.Inventory.Models;

public class Availability
{
    public bool Stock { get; set; }

    [JsonConverter(typeof(DateTimeConverter))]
    public DateTime? ExpectedAvailabilityDate { get; set; }

    public string? ExpectedAvailabilityAccuracy { get; set; }
}
