/*
 * Command to create an actor attachment type from a display name and a system name, carrying extra
 * ActorAttachmentType updates. It declares int as its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorAttachmentTypeCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        public List<IModelUpdateContract<ActorAttachmentType>> ModelUpdates { get; set; }

        public required string SystemName { get; set; }

        /// <summary>
        /// Gives ModelUpdates an empty list instead of null.
        /// </summary>
        public CreateActorAttachmentTypeCommand()
        {
            this.ModelUpdates = new List<IModelUpdateContract<ActorAttachmentType>>();
        }
    }
}
