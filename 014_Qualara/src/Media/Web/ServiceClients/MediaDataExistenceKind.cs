/*
 * Enumeration with the single member ActorEntityNote, numbered from 1, so the default value 0
 * matches no named member.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum MediaDataExistenceKind
{
    ActorEntityNote = 1,
}
