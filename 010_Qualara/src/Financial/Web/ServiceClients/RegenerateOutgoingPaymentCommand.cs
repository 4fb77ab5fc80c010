// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that one outgoing payment be regenerated, named by OutgoingPaymentId.
/// </summary>
public class RegenerateOutgoingPaymentCommand : ICommand
{
    public required int OutgoingPaymentId { get; set; }
}
