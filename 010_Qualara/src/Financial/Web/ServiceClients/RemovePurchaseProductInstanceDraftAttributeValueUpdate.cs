// Generated
#nullable disable


namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes one attribute value from a draft, named by ProductAttributeId.
/// </summary>
public class RemovePurchaseProductInstanceDraftAttributeValueUpdate : IPurchaseProductInstanceDraftAttributeValueUpdate
{
    public int ProductAttributeId { get; set; }
}
