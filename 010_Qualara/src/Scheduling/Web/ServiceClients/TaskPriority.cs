/*
 * Plain priority data: an id plus an optional kind, system name and display name.
 */
namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskPriority
{
    public string? DisplayName { get; set; }
    public int Id { get; set; }
    public TaskPriorityKind? Kind { get; set; }
    public string? SystemName { get; set; }
}
