/*
 * One selectable option of a task field, identified by id.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Tasks
{
    public sealed record TaskFieldOption(int Id, string Name);
}
