/*
 * Partial update of a service within a communication workflow type, addressed by the required
 * ServiceId.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeCommunicationWorkflowTypeServiceUpdate
    : IModelUpdateContract<CommunicationWorkflowType>
{
    public Optional<int> ActionCodeId { get; set; }
    public Optional<int> MainProductId { get; set; }
    /// <summary>
    /// Read-only list type, so the ids arrive as one whole list and not as separate add and remove
    /// lists.
    /// </summary>
    public Optional<IReadOnlyList<int>> RelatedProductIds { get; set; }
    public required int ServiceId { get; set; }
    public Optional<bool> ShouldApplyForMainProduct { get; set; }
}
