/*
 * Model update for a sale screen toolbar layout that carries global ids in their wanted order.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OrderSaleScreenToolbarButtonsModelUpdate 
    : IModelUpdateContract<SaleScreenToolbarLayout>
{
    public required IReadOnlyList<Guid> OrderedGlobalIds { get; set; }
}
