// Generated
#nullable disable


namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes one product instance draft, named by InstanceDraftId.
/// </summary>
public class RemovePurchaseProductInstanceDraftModelUpdate : IPurchaseProductInstanceDraftsModelUpdate
{
    public int InstanceDraftId { get; set; }
}
