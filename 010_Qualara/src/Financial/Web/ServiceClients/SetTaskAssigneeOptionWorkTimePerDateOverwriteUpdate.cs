/*
 * Overrides daily work time for one Date as a count of minutes. For example, 450 means seven and a
 * half hours.
 */
using System;
using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

public class SetTaskAssigneeOptionWorkTimePerDateOverwriteUpdate : ITaskAssigneeOptionWorkTimePerDateOverwriteUpdate
{
    public DateTime Date { get; set; }
    public int MinutesPerDay { get; set; }
}
