/*
 * Result of booking a task worklog: success, or already booked.
 */
#nullable enable

using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum BookTaskWorklogResultKind
    {
        Success = 1,
        AlreadyBooked = 2
    }
}
