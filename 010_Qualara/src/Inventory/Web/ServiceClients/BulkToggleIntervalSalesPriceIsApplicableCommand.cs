/*
 * Needs the same values as the set-current-sales-price-type command, plus a required IsApplicable
 * flag; the expected product count and organizational unit remain optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BulkToggleIntervalSalesPriceIsApplicableCommand : ICommand
{
    public Optional<int> ExpectedProductsCount { get; set; }
    public required bool IsApplicable { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required ProductFilterModel ProductFilter { get; set; }
    public required int SalesPriceTypeId { get; set; }
    public required SalesPriceProductBulkOperationScope Scope { get; set; }
    public required List<int> StockOrganizationalUnitIds { get; set; }
}
