/*
 * Matches actor phones on number alone, ignoring kind, so two phones of different kinds with the
 * same number count as one; every value hashes to 0.
 */
using Qualara.Actors.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.BaseActorImportAction
{
    internal class ActorPhoneIdCompare : IEqualityComparer<ActorPhone>
    {
        public bool Equals(ActorPhone? x, ActorPhone? y)
        {
            return x?.Phone?.Number == y?.Phone?.Number;
        }

        public int GetHashCode(ActorPhone? codeh)
        {
            return 0;
        }
    }
}
