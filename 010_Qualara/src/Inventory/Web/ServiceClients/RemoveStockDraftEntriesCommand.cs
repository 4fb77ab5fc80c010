/*
 * A command taking a required read-only list of stock draft entry ids.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveStockDraftEntriesCommand : ICommand
	{
		public required System.Collections.Generic.IReadOnlyList<int> StockDraftEntryIds { get; init; }
	}
}
