/*
 * Entity type name for actors; via nameof, Actor's value is "Actor".
 */
namespace Qualara.Actors.Web.ServiceClients;

public static class ActorEntityTypes
{
    public const string Actor = nameof(Actor);
}
