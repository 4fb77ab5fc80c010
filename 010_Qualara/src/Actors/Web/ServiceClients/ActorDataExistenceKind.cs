/*
 * Kinds of actor data checked for existence, with Attachment 1 as the only member.
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum ActorDataExistenceKind
{
    Attachment = 1,
}
