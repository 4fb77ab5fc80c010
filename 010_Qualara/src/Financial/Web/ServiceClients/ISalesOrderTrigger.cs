using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// A change on a sales order that a reaction can be set to answer. The concrete type travels in the JSON.
/// </summary>
public interface ISalesOrderTrigger : IPolymorphicModel
{
}
