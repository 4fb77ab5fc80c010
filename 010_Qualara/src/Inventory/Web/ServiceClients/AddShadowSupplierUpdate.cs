/*
 * Adds a shadow supplier, given by its required actor id, to the stock setup.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddShadowSupplierUpdate : IModelUpdateContract<StockSetup>
{
    public required int ShadowSupplierActorId { get; set; }
}
