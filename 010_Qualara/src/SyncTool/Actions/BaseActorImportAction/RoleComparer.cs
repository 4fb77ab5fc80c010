/*
 * Treats two roles as equal when their SystemName values match.
 */
using System.Collections.Generic;
using Qualara.Actors.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.BaseActorImportAction
{
    class RoleComparer : IEqualityComparer<Role?>
    {
        public bool Equals(Role? x, Role? y)
        {
            // Two nulls are equal, and a null role also equals a role whose SystemName is null.
            return x?.SystemName == y?.SystemName;
        }

        public int GetHashCode(Role? x)
        {
            // Every role gets the same hash, so a hash set falls back to Equals for each
            // comparison.
            return 0;
        }
    }
}
