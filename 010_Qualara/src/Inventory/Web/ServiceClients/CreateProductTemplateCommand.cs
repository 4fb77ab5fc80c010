/*
 * Requests a product template and is answered with an int.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductTemplateCommand : ICommandWithResult<int>
    {
        public CreateProductTemplateCommand()
        {
            ModelUpdates = new System.Collections.Generic.List<IModelUpdateContract<ProductTemplate>>();
        }

        /// <summary>
        /// Unlike SystemName, DisplayName is not required, so it stays null when the initializer
        /// leaves it out.
        /// </summary>
        public string DisplayName { get; set; }
        public System.Collections.Generic.List<IModelUpdateContract<ProductTemplate>> ModelUpdates { get; set; }
        public required string SystemName { get; set; }
    }
}
