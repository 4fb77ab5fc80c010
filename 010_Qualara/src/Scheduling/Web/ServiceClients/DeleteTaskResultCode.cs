/*
 * Task deletion outcomes: success, or codes naming booked, locked or existing worklogs and a
 * deletion lock.
 */
#nullable enable

using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum DeleteTaskResultCode
    {
        Success = 1,
        BookedWorklogsExist = 2,
        LockedWorklogsExist = 3,
        LockedForDeletion = 4,
        WorklogsExist = 5,
    }
}
