using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One change to the discounts of a customer or supplier: add or remove. The concrete type travels in the JSON.
/// </summary>
public interface IActorDiscountUpdate : IPolymorphicModel
{
}
