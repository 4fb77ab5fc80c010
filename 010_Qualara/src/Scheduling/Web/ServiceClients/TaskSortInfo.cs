/*
 * Pairs a task sort property with a sort direction for ordering task lists.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskSortInfo
{
    public SortDirection SortDirection { get; set; }
    public TaskSortProperty SortProperty { get; set; }
}
