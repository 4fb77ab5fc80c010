/*
 * Pairs an assignee type id with a list of permission system names for a TaskTypeEntity. Both
 * members are required, so initializers must set them.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskTypeAssigneeSettingModelUpdate : IModelUpdateContract<TaskTypeEntity>
{
    public required int AssigneeTypeId { get; set; }

    public required IList<string> PermissionsSystemNames { get; set; }
}
