/*
 * A command over one stock draft with a required filter and two required dates. Only StockDraftId
 * uses set, so it stays writable after initialization.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class ResetNotCountedProductsCommand : ICommand
	{
		public required ResetNotCountedProductsFilter Filter { get; init; }
		public required System.DateTimeOffset FirstSettlementDate { get; init; }
		public required System.DateTimeOffset ResetOnDate { get; init; }
		public required int StockDraftId { get; set; }
	}
}
