/*
 * Carries a partial change to a calendar task's headline fields, dates, flags, priority, state,
 * icon and related entity, with each member wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Color;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskModelUpdate : IModelUpdateContract<CalendarTaskEntity>
{
    /// <summary>
    /// Core.Contract.Api.Color.Color resolves through the enclosing Qualara namespace to the Color
    /// type in the imported Color namespace.
    /// </summary>
    public Optional<Core.Contract.Api.Color.Color> Color { get; set; }

    public Optional<string> Description { get; set; }

    /// <summary>
    /// Both dates are Optional around a nullable value, so an absent Optional and a null date are
    /// distinct states. Nothing here enforces an order between FromDate and ToDate.
    /// </summary>
    public Optional<DateTimeOffset?> FromDate { get; set; }

    public Optional<string> Headline { get; set; }

    public Optional<int?> IconMediaItemId { get; set; }

    public Optional<bool> IsAllDay { get; set; }

    public Optional<bool> IsBlocked { get; set; }

    public Optional<bool> IsFloating { get; set; }

    public Optional<string> Reference { get; set; }

    public Optional<TaskRelatedEntity> RelatedEntity { get; set; }

    public Optional<int?> TaskPriorityId { get; set; }

    public Optional<int?> TaskStateId { get; set; }

    public Optional<string> Title { get; set; }

    public Optional<DateTimeOffset?> ToDate { get; set; }
}
