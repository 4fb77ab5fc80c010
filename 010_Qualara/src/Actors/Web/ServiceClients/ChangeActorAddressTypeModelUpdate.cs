using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to change the properties of an actor address type.
    /// </summary>
    public class ChangeActorAddressTypeModelUpdate : IModelUpdateContract<AddressType>
    {
        /// <summary>
        /// Optional. The display name.
        /// </summary>
        public Optional<string> DisplayName { get; set; }
    }
}
