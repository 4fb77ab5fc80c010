using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One discount filter (customer, supplier, product category or stock item) of a discount page request. The concrete type travels in the JSON.
/// </summary>
public interface IDiscountFilter : IPolymorphicModel
{
}
