/*
 * A command answered with Unit that identifies its target by two required values: a stock draft id
 * and an appendix number.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;
using Unit = Qualara.Core.Contract.Api.Response.Result.Unit;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class RemoveAppendixFromStockDraftCommand : ICommandWithResult<Unit>
	{
		public required int AppendixNo { get; init; }
		public required int StockDraftId { get; init; }
	}
}
