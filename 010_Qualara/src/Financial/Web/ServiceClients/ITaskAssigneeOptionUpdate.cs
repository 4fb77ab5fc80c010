using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// One change to the task assignee options: create, change or remove. The concrete type travels in the JSON.
/// </summary>
public interface ITaskAssigneeOptionUpdate : IPolymorphicModel
{
}
