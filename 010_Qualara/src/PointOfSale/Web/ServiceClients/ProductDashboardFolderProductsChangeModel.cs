/*
 * Product ids to add to and remove from a dashboard folder, each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ProductDashboardFolderProductsChangeModel
{
    public Optional<IList<int>> ProductIdsToAdd { get; set; }

    public Optional<IList<int>> ProductIdsToRemove { get; set; }
}
