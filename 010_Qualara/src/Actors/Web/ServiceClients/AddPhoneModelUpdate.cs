using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to add a new phone number to an actor.
    /// </summary>
    public class AddPhoneModelUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Required. The kind of phone number.
        /// </summary>
        public required PhoneKind PhoneKind { get; set; }

        /// <summary>
        /// Required. The phone number to add.
        /// </summary>
        public required string PhoneNumber { get; set; }
    }
}
