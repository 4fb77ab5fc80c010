/*
 * Read model of a shipment. It holds its creator and creation time, an optional SalesOrder and
 * ShippingMethod, the ShipmondoShipmentId and a TotalWeight Weight value.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Units;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// The debugger shows an instance as, for example, "Shipment Id=42".
/// </summary>
[DebuggerDisplay("Shipment Id={Id}")]
public class Shipment
{
    public int CreatedBy { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public int Id { get; set; }
    public SalesOrder? SalesOrder { get; set; }
    public int ShipmondoShipmentId { get; set; }
    public ShippingMethod? ShippingMethod { get; set; }
    public Weight TotalWeight { get; set; }
}
