/*
 * Command to create an address type from a display name and a system name, with further
 * AddressType updates in ModelUpdates. It declares int as its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Addresses;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorAddressTypeCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        public List<IModelUpdateContract<AddressType>> ModelUpdates { get; set; }

        public required string SystemName { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list, so callers can add to it directly.
        /// </summary>
        public CreateActorAddressTypeCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<AddressType>>();
        }
    }
}
