/*
 * Whether a task has no assignee or is assigned to a user id.
 */
#nullable enable

using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum AssigneeKind
    {
        Unassigned = 1,
        AssignedToUserId = 2
    }
}
