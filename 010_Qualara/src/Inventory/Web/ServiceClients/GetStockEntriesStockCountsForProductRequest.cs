/*
 * Request for stock counts across the required appendix id and product id lists, optionally
 * limited to some organizational units.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockEntriesStockCountsForProductRequest: IRequest
{
	public required IList<int> AppendixIds { get; set; }
	public Optional<IList<int>> OrganizationalUnitIds { get; set; }
	public required IList<int> ProductIds { get; set; }
}
