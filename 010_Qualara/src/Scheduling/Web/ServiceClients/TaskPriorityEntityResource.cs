/*
 * Per-culture resource for a task priority, holding the localized display name that
 * TaskPriorityEntity.DisplayName reads.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay($$"""{{nameof(TaskPriorityEntityResource)}} {{nameof(Id)}}={{{nameof(Id)}}}""")]
public class TaskPriorityEntityResource : ResourceBase<TaskPriorityEntityResource>
{
    /// <summary>
    /// The null! initializer only suppresses the nullable warning; the property is still null until
    /// set.
    /// </summary>
    public string DisplayName { get; set; } = null!;
}
