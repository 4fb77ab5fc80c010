/*
 * Requests a product relation type and returns no result; DisplayName, SystemName and the
 * ModelUpdates list are all required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductRelationTypeCommand : ICommand
    {
        public required string DisplayName { get; set; }
        public required System.Collections.Generic.IList<IModelUpdateContract<ProductRelationType>> ModelUpdates { get; set; }
        public required string SystemName { get; set; }
    }
}
