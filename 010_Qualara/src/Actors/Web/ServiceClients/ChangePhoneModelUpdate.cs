using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to change the properties of an actor's phone.
    /// </summary>
    public class ChangePhoneModelUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Required. The id of the actor phone model to update.
        /// </summary>
        public required int ActorPhoneId { get; set; }

        /// <summary>
        /// Optional. The kind of phone number.
        /// </summary>
        public Optional<PhoneKind> PhoneKind { get; set; }

        /// <summary>
        /// Optional. The phone number.
        /// </summary>
        public Optional<string> PhoneNumber { get; set; }
    }
}
