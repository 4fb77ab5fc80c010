/*
 * Command to create a layout from a display name and a system name, with further Layout updates in
 * ModelUpdates and int as its result type.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class CreateLayoutCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        public List<IModelUpdateContract<Layout>> ModelUpdates { get; set; }

        public required string SystemName { get; set; }

        /// <summary>
        /// ModelUpdates starts as an empty list.
        /// </summary>
        public CreateLayoutCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Layout>>();
        }
    }
}
