/*
 * Command to create an actor in the named roles, optionally with user info and organizational
 * units. Actor updates such as ChangeRepresentativeOfModelUpdate can be added to ModelUpdates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateActorCommand : ICommandWithResult<int>
    {
        public List<IModelUpdateContract<Actor>> ModelUpdates { get; set; }

        public Optional<NewActorUserInfo> NewActorUserInfo { get; set; }

        public Optional<IList<int>> OrganizationalUnitIds { get; set; }

        public required IList<string> RoleNames { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list.
        /// </summary>
        public CreateActorCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Actor>>();
        }
    }
}
