// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that the listed outgoing payment batches be regenerated for an agent profile.
/// </summary>
public class RegenerateOutgoingPaymentBatchesCommand : ICommand
{
    public required int AgentProfileId { get; set; }

    /// <summary>
    /// The only member not required here; it may be left unset.
    /// </summary>
    public Optional<int> BankAccountSetupId { get; set; }

    public required IReadOnlyList<int> BatchIds { get; set; }
}
