using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing an actor attachment.
    /// </summary>
    public class ChangeActorAttachmentModelUpdate : IModelUpdateContract<ActorAttachment>
    {
        /// <summary>
        /// Optional. The id of the attachment type that describes the contents of the attachment.
        /// If null is provided, the attachment type is removed from the actor attachment.
        /// </summary>
        public Optional<int?> AttachmentTypeId { get; set; }

        /// <summary>
        /// Optional. The title of the attachment.
        /// </summary>
        public Optional<string> Title { get; set; }
    }
}
