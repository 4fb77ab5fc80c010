/*
 * Names one address, by id, to remove from an entity with addresses.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Core.Contract.Api.Addresses.ModelUpdates;

public class RemoveAddressModelUpdate : IRemoveAddressModelUpdate, IModelUpdateContract<IEntityWithAddress>
{
    public int AddressId { get; set; }
}
