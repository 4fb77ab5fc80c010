/*
 * Command to perform the settlement with the required id, returning a PerformSettlementResult; the
 * agent profile id is wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PerformSettlementCommand : ICommandWithResult<PerformSettlementResult>
{
    public Optional<int> AgentProfileId { get; set; }
    public required int SettlementId { get; set; }
}
