using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Sets or removes the break of a task assignee option. The concrete type travels in the JSON.
/// </summary>
public interface ITaskAssigneeOptionBreakUpdate : IPolymorphicModel
{
}
