/*
 * A command naming the single stock draft entry to act on by id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RejectStockTransferEntryForStockDraftEntryCommand : ICommand
	{
		public required int StockDraftEntryId { get; init; }
	}
}
