using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One change to an attribute value of a product instance draft: set or remove. The concrete type travels in the JSON.
/// </summary>
public interface IPurchaseProductInstanceDraftAttributeValueUpdate : IPolymorphicModel
{
}
