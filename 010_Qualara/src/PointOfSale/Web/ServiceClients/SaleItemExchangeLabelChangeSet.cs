/*
 * Lists exchange labels to add and label ids to unlink for one sale item, each list wrapped in
 * Optional.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleItemExchangeLabelChangeSet {
    public Optional<IList<AddSaleItemExchangeLabelModel>> AddModels { get; set; }
    public Optional<IList<int>> IdsToUnlink { get; set; }

    public SaleItemExchangeLabelChangeSet() { }
}
