/*
 * One page of worklogs for IPageResult; Entries starts empty and OverallEntryCount is nullable.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskWorklogPagedResult : IPageResult<TaskWorklog>
{
    public TaskWorklogPagedResult()
    {
        Entries = new List<TaskWorklog>();
    }
    
    public IList<TaskWorklog> Entries { get; set; }
    public int? OverallEntryCount { get; set; }
}
