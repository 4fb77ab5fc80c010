/*
 * Read-only view of an address change, implemented by ChangeAddressModelUpdate; each text field is
 * Optional, so a change can name only what differs.
 */
namespace Qualara.Core.Contract.Api.Addresses.ModelUpdates;

public interface IChangeAddressModelUpdate
{
    int AddressTypeId { get; }
    Optional<string> AddressLine1 { get; }
    Optional<string> AddressLine2 { get; }
    Optional<string> PostalCode { get; }
    Optional<string> PostalDistrict { get; }
    Optional<string> Country { get; }
    Optional<string> Region { get; }
    Optional<string> AdditionalDetails { get; }
}
