// Generated
#nullable disable

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Reports whether any related outgoing payments exist.
/// </summary>
public class RelatedOutgoingPaymentsCheckResult
{
    public bool PaymentsExist { get; set; }
}
