/*
 * Command with no result that carries a required product filter, an optional expected product
 * count and an optional organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BulkMarkProductsPhasedOutCommand : ICommand
{
    public Optional<int> ExpectedProductsCount { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required ProductFilterModel ProductFilter { get; set; }
}
