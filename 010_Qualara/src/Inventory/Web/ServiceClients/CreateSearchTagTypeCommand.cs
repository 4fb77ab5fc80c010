/*
 * Requests a search tag type from a display name and model updates, and is answered with an int.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateSearchTagTypeCommand : ICommandWithResult<int>
    {
        /// <summary>
        /// ModelUpdates starts empty, so DisplayName is the only member a caller must set.
        /// </summary>
        public CreateSearchTagTypeCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<SearchTagType>>();
        }

        public required string DisplayName { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<SearchTagType>> ModelUpdates { get; set; }
    }
}
