using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Command that applies a required list of model updates to the product relation type with the
    /// given EntityId.
    /// </summary>
    public class UpdateProductRelationTypeCommand : ICommand
    {
        public required int EntityId { get; set; }
        public required IList<IModelUpdateContract<ProductRelationType>> ModelUpdates { get; set; }
    }
}
