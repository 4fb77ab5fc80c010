/*
 * Matches phones on Number alone, comparing with ==; every value hashes to 0, so hash-based
 * collections fall back to Equals for each comparison.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Extensions;

namespace Qualara.SyncTool.Actions.BaseActorImportAction
{
    internal class PhoneCompare : IEqualityComparer<Phone>
    {
        public bool Equals(Phone? x, Phone? y)
        {
            return x?.Number == y?.Number;
        }

        public int GetHashCode(Phone? codeh)
        {
            return 0;
        }
    }
}
