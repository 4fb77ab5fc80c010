/*
 * Shipment label record. It holds the label bytes in Data, which may be null, a FileFormat string,
 * its creation time and the ShipmondoShippingId.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("ShipmentLabel Id={Id}")]
public class ShipmentLabel
{
    public DateTimeOffset CreatedAt { get; set; }
    public byte[]? Data { get; set; }
    public string FileFormat { get; set; }
    public int Id { get; set; }
    public int ShipmondoShippingId { get; set; }
}
