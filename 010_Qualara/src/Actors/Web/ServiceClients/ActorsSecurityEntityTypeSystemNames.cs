/*
 * Security entity type names for actors, with RootEntityId -1 alongside Root.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    public static class ActorsSecurityEntityTypeSystemNames
    {
        public const int RootEntityId = -1;

        public const string ActorBasicCategory = "Actor_Basic";
        public const string Root = "Actors_Root";
    }
}
