/*
 * Command with no result that pairs a required product filter with a required product location id;
 * the expected product count and organizational unit are optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BulkAddProductLocationToProductsCommand : ICommand
{
    public Optional<int> ExpectedProductsCount { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required ProductFilterModel ProductFilter { get; set; }
    public required int ProductLocationId { get; set; }
}
