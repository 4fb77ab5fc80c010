// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Carries the outcome kind, an optional delivery state and an error text from one status refresh.
/// </summary>
public class RefreshEanRequisitionDeliveryStatusResult
{
    public LogiqDeliveryState? DeliveryState { get; set; }

    public string Error { get; set; }

    public RefreshEanRequisitionDeliveryStatusResultKind Kind { get; set; }
}
