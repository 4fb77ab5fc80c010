/*
 * Product category ids to add to and remove from a dashboard folder, each list wrapped in
 * Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ProductDashboardFolderProductCategoriesChangeModel
{
    public Optional<IList<int>> ProductCategoryIdsToAdd { get; set; }

    public Optional<IList<int>> ProductCategoryIdsToRemove { get; set; }
}
