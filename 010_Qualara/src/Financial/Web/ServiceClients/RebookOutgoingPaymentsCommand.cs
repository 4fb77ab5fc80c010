// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests a rebooking of the outgoing payments whose Ids are listed. The Id list is required in
/// the initializer.
/// </summary>
public class RebookOutgoingPaymentsCommand : ICommand
{
    public required IReadOnlyList<int> OutgoingPaymentIds { get; set; }
}
