/*
 * Points to a task by its id alone; UpdateTaskCommand returns it as its result.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskReference
{
    public int Id { get; set; }
}
