/*
 * Holds a partial change to a task type: default colour, display name, expected duration,
 * requirement and permission flags, and the allowed priority and state ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Color;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskTypeModelUpdate : IModelUpdateContract<TaskTypeEntity>
{
    public Optional<Core.Contract.Api.Color.Color> DefaultColor { get; set; }

    public Optional<string> DisplayName { get; set; }

    /// <summary>
    /// No range is checked here, so zero or negative minutes pass through this type unchanged.
    /// </summary>
    public Optional<int?> ExpectedDurationMinutes { get; set; }

    public Optional<bool> IsDatesRequired { get; set; }

    public Optional<bool> IsManualTaskStatesEditingAllowed { get; set; }

    public Optional<bool> IsRecurrenceSettingsAllowed { get; set; }

    public Optional<bool> IsTaskPriorityRequired { get; set; }

    public Optional<bool> IsTaskStateRequired { get; set; }

    /// <summary>
    /// Both id lists are Optional around IList&lt;int&gt;, so an absent Optional and an empty list
    /// are distinct states.
    /// </summary>
    public Optional<IList<int>> TaskPriorityIds { get; set; }

    public Optional<IList<int>> TaskStateIds { get; set; }
}
