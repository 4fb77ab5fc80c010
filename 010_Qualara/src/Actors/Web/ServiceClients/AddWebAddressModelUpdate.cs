using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to add a new web address to an actor.
    /// </summary>
    public class AddWebAddressModelUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Required. The web address to add.
        /// </summary>
        public required string Address { get; set; }

        /// <summary>
        /// Required. The kind of web address.
        /// </summary>
        public required WebAddressKind Kind { get; set; }
    }
}
