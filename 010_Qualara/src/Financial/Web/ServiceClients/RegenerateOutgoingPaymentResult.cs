// Generated
#nullable disable

using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Reports the outcome kind for one regenerated outgoing payment together with the zero or negative
/// lines found in it.
/// </summary>
public class RegenerateOutgoingPaymentResult
{
    public RegenerateOutgoingPaymentResultKind Kind { get; set; }

    public int OutgoingPaymentId { get; set; }

    public IReadOnlyList<OutgoingPaymentExportZeroOrNegativeLine> ZeroLines { get; set; }
}
