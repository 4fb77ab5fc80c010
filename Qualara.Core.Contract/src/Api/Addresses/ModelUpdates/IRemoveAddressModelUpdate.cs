/*
 * Read-only view of an address removal, which names the address by AddressId.
 */
namespace Qualara.Core.Contract.Api.Addresses.ModelUpdates;

public interface IRemoveAddressModelUpdate
{
    int AddressId { get; }
}
