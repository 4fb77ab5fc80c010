/*
 * Command to create an attachment on an actor. It points at an existing media item by MediaItemId
 * and is typed by AttachmentTypeId. It carries a title, a file name and an optional MIME type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorAttachmentCommand : ICommandWithResult<int>
    {
        public required int ActorId { get; set; }

        public required int AttachmentTypeId { get; set; }

        public required string FileName { get; set; }

        public required int MediaItemId { get; set; }

        public Optional<string> MimeType { get; set; }

        public List<IModelUpdateContract<ActorAttachment>> ModelUpdates { get; set; }

        public required string Title { get; set; }

        /// <summary>
        /// ModelUpdates starts empty, so ActorAttachment updates can be added without first
        /// creating a list.
        /// </summary>
        public CreateActorAttachmentCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<ActorAttachment>>();
        }
    }
}
