using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents a request to change the properties of an actor attachment type.
    /// </summary>
    public class ChangeActorAttachmentTypeModelUpdate : IModelUpdateContract<ActorAttachmentType>
    {
        /// <summary>
        /// Optional. The display name.
        /// </summary>
        public Optional<string> DisplayName { get; set; }
    }
}
