/*
 * A command with one required, init-only stock transfer draft id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RebookStockTransferCommand : ICommand
	{
		public required int StockTransferDraftId { get; init; }
	}
}
