/*
 * Matches emails on Address alone, using ordinal, case-sensitive string equality, and hashes that
 * same address so equal emails land in one bucket; a null email or address hashes to 0.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Extensions;

namespace Qualara.SyncTool.Actions.BaseActorImportAction
{
    internal class EmailCompare : IEqualityComparer<Email>
    {
        public bool Equals(Email? x, Email? y)
        {
            return x?.Address == y?.Address;
        }

        public int GetHashCode(Email? email)
        {
            return email?.Address?.GetHashCode() ?? 0;
        }
    }
}
