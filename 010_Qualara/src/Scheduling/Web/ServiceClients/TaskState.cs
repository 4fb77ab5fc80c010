/*
 * Task state data for callers: names, kind, system flag and a Brush color, whereas TaskStateEntity
 * stores the color as an int.
 */
using Qualara.Core.Contract.Api.Color;

namespace Qualara.Scheduling.Web.ServiceClients;

public class TaskState
{
    public Brush Color { get; set; } = null!;
    public string DisplayName { get; set; } = null!;
    public int Id { get; set; }
    public bool IsSystem { get; set; }
    public string SystemName { get; set; } = null!;
    public TaskStateKind TaskStateKind { get; set; }
}
