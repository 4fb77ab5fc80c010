/*
 * Treats two actor phones as equal when kind and number both match; every value hashes to 0, so
 * hash sets and Distinct compare all items through Equals.
 */
using Qualara.Actors.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.BaseActorImportAction
{
    internal class ActorPhoneCompare : IEqualityComparer<ActorPhone>
    {
        public bool Equals(ActorPhone? x, ActorPhone? y)
        {
            return x?.Kind == y?.Kind && x?.Phone?.Number == y?.Phone?.Number;
        }

        public int GetHashCode(ActorPhone? codeh)
        {
            return 0;
        }
    }
}
