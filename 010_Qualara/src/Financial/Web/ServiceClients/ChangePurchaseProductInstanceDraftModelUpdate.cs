/*
 * Partial update of one purchase product instance draft. Implementing
 * IPurchaseProductInstanceDraftsModelUpdate lets it sit in the InstanceDraftUpdates lists of the
 * delivery and invoice item updates, and it can carry nested attribute value updates.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseProductInstanceDraftModelUpdate : IPurchaseProductInstanceDraftsModelUpdate
{
    public Optional<IList<IPurchaseProductInstanceDraftAttributeValueUpdate>> AttributeUpdates { get; set; }
    public Optional<string> Barcode { get; set; }

    public Optional<int?> CommunicationWorkflowTypeId { get; set; }

    public Optional<string> DisplayName { get; set; }

    public Optional<string> ExternalNumber { get; set; }

    public Optional<string> Identifier { get; set; }

    /// <summary>
    /// InstanceDraftId is neither required nor Optional, so an initializer that omits it leaves it
    /// at 0.
    /// </summary>
    public int InstanceDraftId { get; set; }

    public Optional<bool?> IsSecondHand { get; set; }

    public Optional<bool> IsSerialNumberAutomaticallyGenerated { get; set; }

    public Optional<bool?> IsUsed { get; set; }

    public Optional<string> RegistrationNumber { get; set; }

    public Optional<string> SerialNumber { get; set; }
}
