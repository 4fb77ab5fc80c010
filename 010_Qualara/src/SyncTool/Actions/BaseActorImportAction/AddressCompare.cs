/*
 * Treats two addresses as equal when both lines, postal code, postal district, address type id and
 * country all match by ==; two null addresses also match. Every value hashes to 0, so hashing
 * leaves the decision to Equals.
 */
using Qualara.Core.Contract.Api.Addresses;

namespace Qualara.SyncTool.Actions.BaseActorImportAction
{
    internal class AddressCompare : IEqualityComparer<Address>
    {
        public bool Equals(Address? x, Address? y)
        {
            return x?.AddressLine1 == y?.AddressLine1 &&
                   x?.AddressLine2 == y?.AddressLine2 &&
                   x?.PostalCode == y?.PostalCode &&
                   x?.PostalDistrict == y?.PostalDistrict &&
                   x?.AddressTypeId == y?.AddressTypeId &&
                   x?.Country == y?.Country;
        }

        public int GetHashCode(Address? codeh)
        {
            return 0;
        }
    }
}
