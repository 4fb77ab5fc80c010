using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Command that applies a required list of model updates to the sales price type with the given
    /// EntityId.
    /// </summary>
    public class UpdateSalesPriceTypeCommand : ICommand
    {
        public required int EntityId { get; set; }
        public required IList<IModelUpdateContract<SalesPriceType>> ModelUpdates { get; set; }
    }
}
