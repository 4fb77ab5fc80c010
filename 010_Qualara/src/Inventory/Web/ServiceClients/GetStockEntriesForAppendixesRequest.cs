/*
 * Request for the stock entries that belong to the listed appendix ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetStockEntriesForAppendixesRequest : IRequest
{
	public required IList<int> AppendixIds { get; set; }
}
