/*
 * One sold order with its lines. OrderDate goes through DateOnlyConverter, and the customer
 * reference and consumer postal code are optional.
 */
using Qualara.EBikeConnectClient.Converters;

namespace Qualara.EBikeConnectClient.Inventory.Models;

public class Order
{
    public string? OrderCustomerReference { get; set; }

    [Newtonsoft.Json.JsonConverter(typeof(DateOnlyConverter))]
    public DateTime OrderDate { get; set; }
    public string? ConsumerPostalcode { get; set; }
    public required List<Position> Positions { get; set; }
}
