/*
 * Partial update of one communication workflow step, typed against CommunicationWorkflowType.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeCommunicationWorkflowStepUpdate
    : IModelUpdateContract<CommunicationWorkflowType>
{
    /// <summary>
    /// This member and OnDoneCommunicationSettingsUpdate share one type but are set independently
    /// of each other.
    /// </summary>
    public Optional<CommunicationSettingsUpdate> CommunicationSettingsUpdate { get; set; }
    public Optional<string> Description { get; set; }
    public Optional<CommunicationSettingsUpdate> OnDoneCommunicationSettingsUpdate { get; set; }
    public Optional<decimal> Price { get; set; }
    public Optional<ScheduleOptions> ScheduleOptions { get; set; }
    /// <summary>
    /// Required, so the target step is always named.
    /// </summary>
    public required int StepId { get; set; }
}
