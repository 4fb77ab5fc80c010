/*
 * Daily recurrence modes: every nth day or every weekday, with Undefined as the 0 default.
 */
#nullable enable

using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Scheduling.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum DailyRecurrenceSettingsKind
    {
        Undefined = 0,
        EveryNthDay = 1,
        EveryWeekDay = 2,
    }
}
