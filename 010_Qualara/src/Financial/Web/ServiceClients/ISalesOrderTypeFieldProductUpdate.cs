using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One change to the products of a sales order type field. The concrete type travels in the JSON.
/// </summary>
public interface ISalesOrderTypeFieldProductUpdate : IPolymorphicModel
{
}
