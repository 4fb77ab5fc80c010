/*
 * Flags whose only member is Emails 1; there is no None member.
 */
namespace Qualara.Actors.Web.ServiceClients;

[Flags]
public enum ActorInfoProperties
{
    Emails = 1,
}
