using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// An action a sales order reaction runs when its trigger fires. The concrete type travels in the JSON.
/// </summary>
public interface ISalesOrderAction : IPolymorphicModel
{
}
