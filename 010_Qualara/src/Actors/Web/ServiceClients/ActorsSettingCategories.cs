/*
 * Setting categories: ActorsRoot equals its identifier, and CvrLookup is "ActorsCvrLookup".
 */
namespace Qualara.Actors.Web.ServiceClients
{
    public static class ActorsSettingCategories
    {
        public const string ActorsRoot = nameof(ActorsRoot);
        public const string CvrLookup = "ActorsCvrLookup";
    }
}
