/*
 * A command with three required, init-only values: a decimal amount, a product instance id and an
 * external stock entry reference.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RegulateProductInstanceOverpriceCommand : ICommand
	{
		public required decimal Amount { get; init; }
		public required int ProductInstanceId { get; init; }
		public required ExternalStockEntryReference PurchaseEntryReference { get; init; }
	}
}
