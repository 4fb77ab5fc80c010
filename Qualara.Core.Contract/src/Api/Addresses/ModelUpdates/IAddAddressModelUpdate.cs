/*
 * Read-only view of an address addition, implemented by AddAddressModelUpdate; AddressLine1 and
 * PostalCode are plain strings, and the other text fields are Optional.
 */
namespace Qualara.Core.Contract.Api.Addresses.ModelUpdates;

public interface IAddAddressModelUpdate
{
    int AddressTypeId { get; }
    string AddressLine1 { get; }
    Optional<string> AddressLine2 { get; }
    string PostalCode { get; }
    Optional<string> PostalDistrict { get; }
    Optional<string> Country { get; }
    Optional<string> Region { get; }
    Optional<string> AdditionalDetails { get; }
}
