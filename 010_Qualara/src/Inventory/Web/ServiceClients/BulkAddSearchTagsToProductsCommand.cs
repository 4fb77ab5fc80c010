/*
 * Command with no result that pairs a required product filter with a required list of search tag
 * ids, plus an optional expected count and unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class BulkAddSearchTagsToProductsCommand : ICommand
{
    public Optional<int> ExpectedProductsCount { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required ProductFilterModel ProductFilter { get; set; }
    public required IList<int> SearchTagIds { get; set; }
}
