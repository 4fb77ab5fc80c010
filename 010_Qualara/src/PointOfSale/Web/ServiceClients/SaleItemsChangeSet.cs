/*
 * Batches sale item edits as Optional read-only lists of change models, create models and ids to
 * delete.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleItemsChangeSet {
    public Optional<IReadOnlyList<ChangeSaleItemModel>> ChangeModels { get; set; }
    public Optional<IReadOnlyList<CreateSaleItemModel>> CreateModels { get; set; }
    public Optional<IReadOnlyList<int>> IdsToDelete { get; set; }

    public SaleItemsChangeSet() { }
}
