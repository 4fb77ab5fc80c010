/*
 * Command to create a layout group from a display name and a system name. Description is not
 * required, so it may stay null.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateLayoutGroupCommand : ICommandWithResult<int>
    {
        public string Description { get; set; }

        public required string DisplayName { get; set; }

        public List<IModelUpdateContract<LayoutGroup>> ModelUpdates { get; set; }

        public required string SystemName { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list of LayoutGroup updates.
        /// </summary>
        public CreateLayoutGroupCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<LayoutGroup>>();
        }
    }
}
