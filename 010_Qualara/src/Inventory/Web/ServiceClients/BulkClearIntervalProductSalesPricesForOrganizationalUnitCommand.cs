/*
 * Command with no result that needs a product filter, a sales price type id and a stock
 * organizational unit id. It also takes the optional expected count and unit that the other bulk
 * product commands use.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BulkClearIntervalProductSalesPricesForOrganizationalUnitCommand : ICommand
{
    public required int ClearSalesPriceStockOrganizationalUnitId { get; set; }
    public required int ClearSalesPriceTypeId { get; set; }
    public Optional<int> ExpectedProductsCount { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required ProductFilterModel ProductFilter { get; set; }
}
