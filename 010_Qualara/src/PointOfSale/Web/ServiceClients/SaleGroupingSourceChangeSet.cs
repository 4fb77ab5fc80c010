/*
 * Batches grouping source edits as three Optional read-only lists: models to change, models to
 * create and ids to delete.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleGroupingSourceChangeSet {
    public Optional<IReadOnlyList<ChangeSaleGroupingSourceModel>> ChangeModels { get; set; }
    public Optional<IReadOnlyList<CreateSaleGroupingSourceModel>> CreateModels { get; set; }
    public Optional<IReadOnlyList<int>> IdsToDelete { get; set; }

    public SaleGroupingSourceChangeSet() { }

}
