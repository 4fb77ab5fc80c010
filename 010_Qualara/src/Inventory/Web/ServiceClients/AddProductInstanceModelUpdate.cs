/*
 * Adds a product instance, given by its required id, to a stock draft entry.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddProductInstanceModelUpdate : IModelUpdateContract<StockDraftEntry>
{
    public required int ProductInstanceId { get; set; }
}
