/*
 * One partner stock line: where it ships, which product, how many and in what condition. Every
 * field is optional, so null values are left out when written with EBikeConnectJsonSerializer.
 * StockDate goes through DateOnlyConverter, and Framenumber can list frame and battery numbers.
 */
using Qualara.EBikeConnectClient.Converters;
using Newtonsoft.Json;

namespace Qualara.EBikeConnectClient.Inventory.Models;

public class PartnerProduct
{
    public string? ShipmentAddressQualifier { get; set; }
    public string? ShipmentAddressIdentifier { get; set; }
    public string? ProductQualifier { get; set; }
    public string? ProductIdentifier { get; set; }
    public string? ProductDescription { get; set; }
    public decimal? Quantity { get; set; }
    [JsonConverter(typeof(DateOnlyConverter))]
    public DateTime? StockDate { get; set; }
    public StockCondition? StockCondition { get; set; }

    public List<FrameNumber>? Framenumber { get; set; }
}
