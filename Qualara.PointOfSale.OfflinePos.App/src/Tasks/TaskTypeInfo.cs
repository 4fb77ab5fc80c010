namespace Qualara.PointOfSale.OfflinePos.App.Tasks;

using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Metadata om én opgavetype, som kassen har hentet fra backenden: trin, prioriteter, ekstra felter og
/// reglerne for hvad typen kræver og tillader.
/// </summary>
public sealed record TaskTypeInfo(
    int Id,
    string Name,
    string Color,
    int? ExpectedMinutes,
    int? AssigneeTypeId,
    IReadOnlyList<CalendarState> States,
    IReadOnlyList<TaskPriorityOption> Priorities,
    IReadOnlyList<TaskFieldDefinition> Fields,
    bool IsDatesRequired,
    bool IsStateRequired,
    bool IsPriorityRequired,
    bool IsRecurrenceAllowed,
    bool IsManualStates)
{
    /// <summary>Første planlagte trin, ellers første trin der ikke er afsluttet.</summary>
    public CalendarState? FirstOpen => States.FirstOrDefault(it => it.Kind == TaskStateKind.ToDo)
        ?? States.FirstOrDefault(it => it.Kind != TaskStateKind.Done);

    /// <summary>Første afsluttede trin.</summary>
    public CalendarState? Done => States.FirstOrDefault(it => it.Kind == TaskStateKind.Done);
}
