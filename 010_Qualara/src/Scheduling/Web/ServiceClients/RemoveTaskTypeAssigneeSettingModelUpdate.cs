/*
 * Model update on TaskTypeEntity that carries the required id of one assignee type.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class RemoveTaskTypeAssigneeSettingModelUpdate : IModelUpdateContract<TaskTypeEntity>
    {
        public required int AssigneeTypeId { get; set; }
    }
}
