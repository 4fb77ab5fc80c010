/*
 * Describes one field of a task type and its selectable options.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Tasks
{
    public sealed record TaskFieldDefinition(
        string SystemName,
        string Name,
        string Kind,
        bool IsRequired,
        IReadOnlyList<TaskFieldOption> Options);
}
