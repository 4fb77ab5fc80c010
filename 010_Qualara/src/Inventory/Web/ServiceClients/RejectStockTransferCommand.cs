/*
 * A command carrying only the required transfer operation id.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RejectStockTransferCommand : ICommand
	{
		public required int TransferOperationId { get; init; }
	}
}
