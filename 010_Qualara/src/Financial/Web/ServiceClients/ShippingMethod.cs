using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Read model of a shipping method with Code, DisplayName and SystemName strings, plus flags for
/// delivery point selection and default status. DeletedAt is nullable.
/// </summary>
[DebuggerDisplay("ShippingMethod Id={Id}")]
public class ShippingMethod
{
    public string Code { get; set; }
    public DateTimeOffset? DeletedAt { get; set; }
    public string DisplayName { get; set; }
    public bool HasDeliveryPointSelection { get; set; }
    public int Id { get; set; }
    public bool IsDefault { get; set; }
    public string SystemName { get; set; }
}
