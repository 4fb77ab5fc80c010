/*
 * Per-culture resource holding the display name that TaskStateEntity.DisplayName reads through
 * GetLocalizedOrDefault.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Scheduling.Web.ServiceClients;

[DebuggerDisplay($$"""{{nameof(TaskStateEntityResource)}} {{nameof(Id)}}={{{nameof(Id)}}}""")]
public class TaskStateEntityResource : ResourceBase<TaskStateEntityResource>
{
    public string DisplayName { get; set; } = null!;
}
