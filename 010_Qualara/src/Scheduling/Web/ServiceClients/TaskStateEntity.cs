/*
 * Task state entity whose per-culture texts are TaskStateEntityResource objects, with its color
 * held as a plain int rather than a Brush.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay($$"""{{nameof(TaskStateEntity)}} {{nameof(Id)}}={{{nameof(Id)}}} {{nameof(SystemName)}}={{{nameof(SystemName)}}}""")]
public class TaskStateEntity : LocalizableBase<TaskStateEntityResource>
{
    public int Color { get; set; }
    /// <summary>
    /// Takes the display name from the resource returned by GetLocalizedOrDefault, or null when
    /// that call returns null.
    /// </summary>
    public string? DisplayName => GetLocalizedOrDefault()?.DisplayName;
    public int Id { get; set; }
    public bool IsSystem { get; set; }
    public string SystemName { get; set; } = null!;
    public TaskStateKind TaskStateKind { get; set; }
}
