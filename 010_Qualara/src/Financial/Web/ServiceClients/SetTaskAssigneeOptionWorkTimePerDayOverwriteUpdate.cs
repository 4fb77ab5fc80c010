/*
 * Overrides daily work time for one weekday as MinutesPerDay. An unset DayOfWeek falls back to
 * Sunday.
 */
using System;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class SetTaskAssigneeOptionWorkTimePerDayOverwriteUpdate : ITaskAssigneeOptionWorkTimePerDayOverwriteUpdate
{
    public DayOfWeek DayOfWeek { get; set; }
    public int MinutesPerDay { get; set; }
}
