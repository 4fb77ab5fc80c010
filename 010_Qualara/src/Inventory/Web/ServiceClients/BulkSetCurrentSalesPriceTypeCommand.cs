/*
 * Command with no result that needs a product filter, a sales price type id, a scope and a list of
 * stock organizational unit ids; the expected product count and organizational unit stay optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BulkSetCurrentSalesPriceTypeCommand : ICommand
{
    public Optional<int> ExpectedProductsCount { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required ProductFilterModel ProductFilter { get; set; }
    public required int SalesPriceTypeId { get; set; }
    public required SalesPriceProductBulkOperationScope Scope { get; set; }
    public required List<int> StockOrganizationalUnitIds { get; set; }
}
