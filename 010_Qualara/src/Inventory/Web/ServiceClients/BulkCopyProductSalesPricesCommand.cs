/*
 * Command with no result that pairs a required product filter with required copy details giving
 * the source and destination price types and stock units.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BulkCopyProductSalesPricesCommand : ICommand
{
    public required BulkCopyProductSalesPriceDetails CopyProductSalesPriceDetails { get; set; }
    public Optional<int> ExpectedProductsCount { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required ProductFilterModel ProductFilter { get; set; }
}
