/*
 * Requests a search tag under the required SearchTagTypeId, optionally beneath a parent given by
 * ParentSearchTagId, and is answered with an int.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateSearchTagCommand : ICommandWithResult<int>
    {
        /// <summary>
        /// ModelUpdates starts as an empty list, so only the required members need values.
        /// </summary>
        public CreateSearchTagCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<SearchTag>>();
        }

        public required string DisplayName { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<SearchTag>> ModelUpdates { get; set; }
        public Optional<int> ParentSearchTagId { get; set; }
        public required int SearchTagTypeId { get; set; }
    }
}
