/*
 * Actor states to exclude: ExcludeArchived 1 to ExcludeHidden 4.
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum ActorsStatesToExclude
{
    ExcludeArchived = 1,
    ExcludeDeleted,
    ExcludeActive,
    ExcludeHidden,
}
