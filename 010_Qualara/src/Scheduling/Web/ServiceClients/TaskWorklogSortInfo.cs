/*
 * Sort order for worklogs; both the property and the direction must be set when the object is
 * created.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskWorklogSortInfo
{
    public required TaskWorklogSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
