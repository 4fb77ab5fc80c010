using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Sets or removes the default work shift of a task assignee option. The concrete type travels in the JSON.
/// </summary>
public interface ITaskAssigneeOptionDefaultWorkShiftUpdate : IPolymorphicModel
{
}
