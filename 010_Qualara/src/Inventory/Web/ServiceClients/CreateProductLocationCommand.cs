/*
 * Requests a product location from a display name and model updates, and is answered with an int.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductLocationCommand : ICommandWithResult<int>
    {
        /// <summary>
        /// ModelUpdates starts as an empty list, so DisplayName is the only member a caller must
        /// set.
        /// </summary>
        public CreateProductLocationCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<ProductLocation>>();
        }

        public required string DisplayName { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<ProductLocation>> ModelUpdates { get; set; }
    }
}
