/*
 * Model update for a product dashboard tab that carries global ids in their wanted order.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class OrderProductDashboardFoldersModelUpdate 
    : IModelUpdateContract<ProductDashboardTab>
{
    public required IReadOnlyList<Guid> OrderedGlobalIds { get; set; }
}
