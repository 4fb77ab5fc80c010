/*
 * Search tag ids to add to and remove from a dashboard folder, each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ProductDashboardFolderSearchTagsChangeModel
{
    public Optional<IList<int>> SearchTagIdsToAdd { get; set; }

    public Optional<IList<int>> SearchTagIdsToRemove { get; set; }
}
