using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One change to the product instance drafts of a purchase invoice or delivery item: add, change or remove. The concrete type travels in the JSON.
/// </summary>
public interface IPurchaseProductInstanceDraftsModelUpdate : IPolymorphicModel
{
}
