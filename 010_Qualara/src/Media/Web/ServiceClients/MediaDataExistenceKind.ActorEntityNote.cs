/*
 * Enum with a single member, ActorEntityNote; the default value 0 names nothing.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum MediaDataExistenceKind
{
    ActorEntityNote = 1,
}
