/*
 * Priority entity whose per-culture texts are TaskPriorityEntityResource objects, handled through
 * the LocalizableBase base.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay($$"""{{nameof(TaskPriorityEntity)}} {{nameof(Id)}}={{{nameof(Id)}}} {{nameof(SystemName)}}={{{nameof(SystemName)}}}""")]
public class TaskPriorityEntity : LocalizableBase<TaskPriorityEntityResource>
{
    /// <summary>
    /// Reads the display name from the resource returned by GetLocalizedOrDefault, and yields null
    /// when that call returns null.
    /// </summary>
    public string? DisplayName => GetLocalizedOrDefault()?.DisplayName;
    
    public int Id { get; set; }
    
    public TaskPriorityKind? Kind { get; set; }
    
    public string? SystemName { get; set; }
}
