/*
 * Command to create an actor group from a display name and a picture id, with GroupReference as
 * its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorGroupCommand : ICommandWithResult<GroupReference>
    {
        public required string DisplayName { get; set; }

        public List<IModelUpdateContract<ActorGroup>> ModelUpdates { get; set; }

        /// <summary>
        /// Must be assigned even when the value is null.
        /// </summary>
        public required int? PictureId { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list of ActorGroup updates.
        /// </summary>
        public CreateActorGroupCommand()
        {
            this.ModelUpdates = new List<IModelUpdateContract<ActorGroup>>();
        }
    }
}
