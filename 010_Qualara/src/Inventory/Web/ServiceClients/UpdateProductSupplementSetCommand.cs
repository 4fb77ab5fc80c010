using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Command that applies a required list of model updates to the product supplement set with the
    /// given EntityId.
    /// </summary>
    public class UpdateProductSupplementSetCommand : ICommand
    {
        public required int EntityId { get; set; }
        public required IList<IModelUpdateContract<ProductSupplementSet>> ModelUpdates { get; set; }
    }
}
