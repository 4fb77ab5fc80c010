/*
 * Has the same shape as the add-search-tags command: a required product filter and a required
 * search tag id list, with an optional expected count and unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BulkRemoveSearchTagsFromProductsCommand : ICommand
{
    public Optional<int> ExpectedProductsCount { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required ProductFilterModel ProductFilter { get; set; }
    public required IList<int> SearchTagIds { get; set; }
}
