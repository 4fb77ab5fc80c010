/*
 * Pairs a task id with a new state id. ChangeTaskStatesCommand carries a list of these.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskStateInfo
{
    public int NewStateId { get; set; }

    public int TaskId { get; set; }
}
