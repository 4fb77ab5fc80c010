/*
 * Command to create a role with a display name, a system name and an enabled state.
 * ChangeRoleModelUpdate and ChangeRoleSettingsModelUpdate both fit in its ModelUpdates.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateRoleCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        public required bool IsEnabled { get; set; }

        public List<IModelUpdateContract<Role>> ModelUpdates { get; set; }

        public required string SystemName { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list.
        /// </summary>
        public CreateRoleCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Role>>();
        }
    }
}
