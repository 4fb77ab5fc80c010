/*
 * Group flags with None 0 and Role 1.
 */
namespace Qualara.Actors.Web.ServiceClients;
[Flags]
public enum ActorGroupProperties
{
    None = 0,
    Role = 1,
}
