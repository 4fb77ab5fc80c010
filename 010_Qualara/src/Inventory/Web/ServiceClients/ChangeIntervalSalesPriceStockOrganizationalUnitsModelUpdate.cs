/*
 * Changes which stock organizational units an interval sales price type covers, using separate
 * lists of ids to add and to remove.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeIntervalSalesPriceStockOrganizationalUnitsModelUpdate
    : IModelUpdateContract<SalesPriceType>
{
    public Optional<IList<int>> StockOrganizationalUnitIdsToAdd { get; set; }
    public Optional<IList<int>> StockOrganizationalUnitIdsToRemove { get; set; }
}
