/*
 * Batches referenced-charge edits as Optional read-only lists of change models, create models and
 * ids to delete, the same shape as SaleItemsChangeSet.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleReferencedChargesChangeSet {
    public Optional<IReadOnlyList<ChangeSaleReferencedChargeModel>> ChangeModels { get; set; }
    public Optional<IReadOnlyList<CreateSaleReferencedChargeModel>> CreateModels { get; set; }
    public Optional<IReadOnlyList<int>> IdsToDelete { get; set; }

    public SaleReferencedChargesChangeSet() { }
}
