/*
 * Model-update contract for StockProductInstanceDraft with every member wrapped in Optional, so
 * any subset of its fields can be sent.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeStockProductInstanceDraftModelUpdate : Qualara.Core.Contract.Api.Commands.IModelUpdateContract<StockProductInstanceDraft>, Qualara.Core.Contract.Api.Commands.IModelUpdate, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<string> Barcode { get; set; }
    /// <summary>
    /// CommunicationWorkflowTypeId wraps int?, so null is a valid wrapped value here.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<int?> CommunicationWorkflowTypeId { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> ExternalNumber { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> Identifier { get; set; }
    /// <summary>
    /// IsSecondHand and IsUsed wrap bool?, giving three possible values: true, false and null.
    /// IsSerialNumberAutomaticallyGenerated wraps plain bool, so it can only be true or false.
    /// </summary>
    public Qualara.Core.Contract.Api.Optional<bool?> IsSecondHand { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool> IsSerialNumberAutomaticallyGenerated { get; set; }
    public Qualara.Core.Contract.Api.Optional<bool?> IsUsed { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> RegistrationNumber { get; set; }
    public Qualara.Core.Contract.Api.Optional<string> SerialNumber { get; set; }
}
