/*
 * Command with no result whose only required value is the product filter; the expected product
 * count and organizational unit are optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BulkAddUsedProductLocationsToProductsCommand : ICommand
{
    public Optional<int> ExpectedProductsCount { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required ProductFilterModel ProductFilter { get; set; }
}
