/*
 * Treats two actor emails as equal when both kind and address match; the hash uses only the
 * address, so equal items still hash alike, and a null email or address hashes to 0.
 */
using Qualara.Actors.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.BaseActorImportAction
{
    internal class ActorEmailCompare : IEqualityComparer<ActorEmail>
    {
        public bool Equals(ActorEmail? x, ActorEmail? y)
        {
            return x?.Kind == y?.Kind && x?.Email?.Address == y?.Email?.Address;
        }

        public int GetHashCode(ActorEmail? actorEmail)
        {
            return actorEmail?.Email?.Address?.GetHashCode() ?? 0;
        }
    }
}
