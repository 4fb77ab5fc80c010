/*
 * Carries a single flag saying whether a task has booked worklogs.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskHasBookedWorklogsCheckingResult
{
    public bool HasBookedWorklogs { get; set; }
}
