/*
 * Command with no result that has the same shape as the disable command: a required product filter
 * with an optional expected count and unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BulkEnableProductsCommand : ICommand
{
    public Optional<int> ExpectedProductsCount { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required ProductFilterModel ProductFilter { get; set; }
}
