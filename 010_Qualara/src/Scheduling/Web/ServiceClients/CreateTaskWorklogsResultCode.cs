/*
 * Result of creating task worklogs: created, or locked days exist.
 */
#nullable enable
using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum CreateTaskWorklogsResultCode
    {
        Created = 1,
        LockedDaysExist = 2,
    }
}
