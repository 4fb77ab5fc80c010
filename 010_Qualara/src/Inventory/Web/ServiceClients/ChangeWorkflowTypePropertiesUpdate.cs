/*
 * Model-update contract for CommunicationWorkflowType, with each member wrapped in Optional so a
 * caller may leave it unset.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeWorkflowTypePropertiesUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<CommunicationWorkflowType>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IsEnabled { get; set; }
    public Qualara.Core.Contract.Api.Optional<CommunicationWorkflowMessageApprovalPolicy> MessageApprovalPolicy { get; set; }
    /// <summary>
    /// ReportTagId wraps int?, so null can be sent as a value here, whereas IsEnabled wraps plain
    /// bool.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<int?> ReportTagId { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> SystemName { get; set; }
}
